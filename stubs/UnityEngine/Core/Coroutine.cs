// Stand-in for UnityEngine's Coroutine, yield instructions and AsyncOperation (engine not available here).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Waits in scaled time: it does not advance while Time.timeScale is 0.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A running routine. It resumes after Update once what it yielded is over: null (next frame), WaitForSeconds,
    // another Coroutine or IEnumerator (run as a nested coroutine), an AsyncOperation.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            if (frame == Time.frameCount)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.now + 1e-5 >= until;
                case Coroutine c:
                    return c.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            frame = Time.frameCount;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
            }
            if (done)
            {
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds w)
            {
                until = Time.now + w.seconds;
            }
            else if (wait is IEnumerator nested)
            {
                wait = owner.StartCoroutine(nested);
            }
        }
    }

    // A scene load in progress (see SceneManager.LoadSceneAsync).
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string scene;

        internal AsyncOperation(string scene)
        {
            this.scene = scene;
        }

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
