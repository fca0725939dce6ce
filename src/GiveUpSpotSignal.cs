/*
 * Zenject signal whose one payload flag, RetrySpot, is passed as true by every call in
 * EndLevelHandler.
 */
using JetBrains.Annotations;
using Zenject;

namespace Briletec
{
    public class GiveUpSpotSignal : Signal<GiveUpSpotSignal.Parameter, GiveUpSpotSignal>
    {
        public class Parameter
        {
            public readonly bool RetrySpot;

            [UsedImplicitly]
            public Parameter(bool retrySpot)
            {
                RetrySpot = retrySpot;
            }
        }
    }
}
