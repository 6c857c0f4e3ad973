// Stand-in for Unity's MonoBehaviour and coroutines: Unity is the host and can't be had here. Only
// what the game's scripts, the example and the tests call; not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool alive => !destroyed && gameObject.activeInHierarchy;

        /// <summary>Runs the routine to its first yield at once; Host.Frame resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!alive)
            {
                Debug.LogError("Coroutine couldn't be started because " + gameObject.name + " is inactive");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        bool done;
        int resumeFrame;
        float resumeTime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Resumes the routine unless what it yielded still holds it.</summary>
        internal void Step()
        {
            if (Host.frame < resumeFrame || Time.time < resumeTime || (null != waitFor && !waitFor.done))
                return;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
            }
            if (done)
            {
                Host.coroutines.Remove(this);
                return;
            }
            resumeFrame = Host.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            waitFor = routine.Current as Coroutine;
        }
    }
}
