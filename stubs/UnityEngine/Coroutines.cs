// Stand-in for Unity's coroutine and yield types (UnityEngine), for running the game without the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Completes at the start of the next Engine.Frame: OnCompleted does the work, then `completed` fires.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int frame;
        Action<AsyncOperation> done;

        public AsyncOperation()
        {
            frame = Time.frameCount;
            Engine.operations.Add(this);
        }

        public bool isDone { get; private set; }
        /// <summary>
        /// progress stays 0 until Finish sets it to 1, unlike Unity, which reports loading progress
        /// in between.
        /// </summary>
        public float progress { get; private set; }

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else done += value; }
            remove { done -= value; }
        }

        protected virtual void OnCompleted() { }

        internal void Finish()
        {
            OnCompleted();
            progress = 1f;
            isDone = true;
            done?.Invoke(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly string path;

        internal AssetBundleCreateRequest(string path) { this.path = path; }

        public AssetBundle assetBundle { get; private set; }

        protected override void OnCompleted()
        {
            if (System.IO.Directory.Exists(path)) assetBundle = new AssetBundle(path);
            else Debug.LogError("Unable to open archive file: " + path);
        }
    }
}
