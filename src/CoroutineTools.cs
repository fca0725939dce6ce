using System.Collections;
using System.Collections.Generic;

namespace Briletec
{
    public static class CoroutineTools
    {
        /// <summary>
        /// Runs the steps one after the other, each as a nested coroutine.
        /// </summary>
        public static IEnumerator Sequence(List<IEnumerator> steps)
        {
            foreach (IEnumerator step in steps)
            {
                yield return step;
            }
        }
    }
}
