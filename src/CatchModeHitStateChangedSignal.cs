/*
 * Zenject signal whose only payload is a ReelHitResult, wrapped in a Parameter object.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class CatchModeHitStateChangedSignal : Signal<CatchModeHitStateChangedSignal.Parameter,
        CatchModeHitStateChangedSignal>
    {
        public class Parameter
        {
            /// <summary>
            /// Readonly, so it is fixed by the constructor and receivers cannot reassign it.
            /// </summary>
            public readonly ReelHitResult ReelHitResult;

            [UsedImplicitly]
            public Parameter(ReelHitResult reelHitResult)
            {
                ReelHitResult = reelHitResult;
            }
        }
    }
}
