/*
 * Zenject signal whose payload is one RetrySpot flag, wrapped in a Parameter and fixed at
 * construction.
 */
using JetBrains.Annotations;
using Zenject;

namespace Briletec
{
    public class LevelSummarySignal : Signal<LevelSummarySignal.Parameter, LevelSummarySignal>
    {
        public class Parameter
        {
            public readonly bool RetrySpot;

            public Parameter(bool retrySpot)
            {
                RetrySpot = retrySpot;
            }
        }
    }
}
