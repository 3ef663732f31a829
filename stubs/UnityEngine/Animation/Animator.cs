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

    // The controller's parameters and, one for each, its clip. Its .controller file lists them one a line as
    // "Name frameRate" (Resources reads it); a blank file has none.
    public class RuntimeAnimatorController : Object
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public AnimationClip[] animationClips = new AnimationClip[0];

        internal void Read(string[] lines)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in lines)
            {
                if (line.Trim().Length > 0)
                {
                    rows.Add(line.Trim().Split(' '));
                }
            }
            parameters = rows.ConvertAll(r => new AnimatorControllerParameter { name = r[0] }).ToArray();
            animationClips = rows.ConvertAll(r => new AnimationClip { name = r[0], frameRate = float.Parse(r[1], System.Globalization.CultureInfo.InvariantCulture) }).ToArray();
        }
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
