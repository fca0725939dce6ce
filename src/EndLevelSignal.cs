/*
 * Zenject signal carrying the reason a level ended; EndLevelHandler.Execute takes this Parameter
 * type and branches on LevelEndReason.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class EndLevelSignal : Signal<EndLevelSignal.Parameter, EndLevelSignal>
    {
        public class Parameter
        {
            public readonly LevelEndReason LevelEndReason;

            [UsedImplicitly]
            public Parameter(LevelEndReason levelEndReason)
            {
                LevelEndReason = levelEndReason;
            }
        }
    }
}
