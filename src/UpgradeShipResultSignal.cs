/*
 * Signal carrying whether a ship upgrade went through: false for a ship at max level or an
 * unaffordable price.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeShipResultSignal : Signal<UpgradeShipResultSignal.Parameter, UpgradeShipResultSignal>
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
