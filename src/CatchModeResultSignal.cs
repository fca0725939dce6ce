/*
 * Signal carrying the outcome of a catch fight together with the fish being fought.
 * CatchModeResultHandler only tests for Success and passes any other outcome on to the failure
 * popup.
 */
using Zenject;

namespace Briletec
{
    public class CatchModeResultSignal : Signal<CatchModeResultSignal.Parameter, CatchModeResultSignal>
    {
        public class Parameter
        {
            public readonly CatchFightResult CatchFightResult;
            public readonly FishLevelItem FishLevelItem;

            public Parameter(CatchFightResult catchFightResult, FishLevelItem fishLevelItem)
            {
                CatchFightResult = catchFightResult;
                FishLevelItem = fishLevelItem;
            }
        }
    }
}
