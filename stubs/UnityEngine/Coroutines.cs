// Stand-in for Unity's UnityEngine.YieldInstruction, CustomYieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and
// AsyncOperation (engine not rebuilt): plain markers that EngineLoop's coroutine runner waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Set only when EngineLoop.Frame carries out the queued load; nothing loads in the
        /// background.
        /// </summary>
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority;
        public bool allowSceneActivation = true;
    }
}
