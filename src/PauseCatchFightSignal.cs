/*
 * Zenject signal whose Parameter holds one readonly flag, IsPause, which is set when that
 * Parameter is constructed.
 */
using JetBrains.Annotations;
using Zenject;

namespace Briletec
{
    public class PauseCatchFightSignal : Signal<PauseCatchFightSignal.Parameter, PauseCatchFightSignal>
    {
        public class Parameter
        {
            public readonly bool IsPause;

            [UsedImplicitly]
            public Parameter(bool isPause)
            {
                IsPause = isPause;
            }
        }
    }
}
