/*
 * Signal carrying whether a card upgrade went through: false for an unaffordable price, true for a
 * completed upgrade.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeFishCardResultSignal : Signal<UpgradeFishCardResultSignal.Parameter, UpgradeFishCardResultSignal>
    {
        public class Parameter
        {
            public readonly bool Success;

            public Parameter(bool success)
            {
                Success = success;
            }
        }
    }
}
