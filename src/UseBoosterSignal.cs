/*
 * Signal carrying the booster type being used, which the booster handler reads to count, consume
 * and track it.
 */
using Zenject;

namespace Briletec
{
    public class UseBoosterSignal : Signal<UseBoosterSignal.Parameter, UseBoosterSignal>
    {
        public class Parameter
        {
            public readonly BoosterType BoosterType;

            public Parameter(BoosterType boosterType)
            {
                BoosterType = boosterType;
            }
        }
    }
}
