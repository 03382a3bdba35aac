// Stand-in for the engine (UnityEngine): what a coroutine may yield.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        readonly float until;
        public WaitForSecondsRealtime(float time) { seconds = time; until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Done from creation here; in Unity, only once the operation finishes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
}
