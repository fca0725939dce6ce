/*
 * Declares three signals: one for the start of a catch fight, one for a catch request carrying the
 * fish, the success flag and an optional retry flag, and one for the catch result with the same
 * three fields. CatchFishHandler fires the result after applying the catch.
 */
using Zenject;

namespace Briletec
{
    public class CatchFightStartedSignal : Signal<CatchFightStartedSignal>
    {
    }

    public class CatchFishSignal : Signal<CatchFishSignal.Parameter, CatchFishSignal>
    {
        public class Parameter
        {
            public readonly FishLevelItem FishLevelItem;
            public readonly bool Success;
            public readonly bool RetryCatch;

            /// <summary>
            /// retryCatch defaults to false, so callers that omit it trigger the normal catch-mode
            /// reset in CatchFishHandler.
            /// </summary>
            public Parameter(FishLevelItem fishLevelItem, bool success, bool retryCatch = false)
            {
                this.FishLevelItem = fishLevelItem;
                this.Success = success;
                RetryCatch = retryCatch;
            }
        }
    }

    public class CatchFishResultSignal : Signal<CatchFishResultSignal.CatchFishResultVO, CatchFishResultSignal>
    {
        public class CatchFishResultVO
        {
            public readonly FishLevelItem FishLevelItem;
            public readonly bool Success;
            public readonly bool RetryCatch;

            public CatchFishResultVO(FishLevelItem fishLevelItem, bool success, bool retryCatch)
            {
                this.FishLevelItem = fishLevelItem;
                Success = success;
                this.RetryCatch = retryCatch;
            }
        }
    }
}
