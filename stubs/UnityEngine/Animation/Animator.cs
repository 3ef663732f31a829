// Stand-in for UnityEngine's Animator and its controller (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float frameRate = 60;
        public float length;
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    // The controller's parameters and, one for each, its clip.
    public class RuntimeAnimatorController : Object
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    // Keeps the parameter values set on it; no clips are played.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;

        [System.NonSerialized]
        private Dictionary<string, float> values = new Dictionary<string, float>();

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                return runtimeAnimatorController == null
                    ? new AnimatorControllerParameter[0]
                    : (AnimatorControllerParameter[])runtimeAnimatorController.parameters.Clone();
            }
        }

        public int parameterCount
        {
            get { return runtimeAnimatorController == null ? 0 : runtimeAnimatorController.parameters.Length; }
        }

        public void SetBool(string name, bool value)
        {
            values[name] = value ? 1 : 0;
        }

        public void SetTrigger(string name)
        {
            values[name] = 1;
        }

        public void ResetTrigger(string name)
        {
            values[name] = 0;
        }
    }
}
