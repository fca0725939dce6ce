/*
 * Runs an action one frame later: InvokeNextFrame starts a coroutine that yields null once, then
 * calls the action.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Briletec
{
    public class CoroutineRunner : MonoBehaviour
    {
        public void InvokeNextFrame(Action action)
        {
            StartCoroutine(InvokeNextFrameCoroutine(action));
        }

        private IEnumerator InvokeNextFrameCoroutine(Action action)
        {
            yield return null;
            action();
        }
    }
}
