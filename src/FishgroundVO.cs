/*
 * Holds one fishground's runtime state and converts it to and from its saved form. Only the
 * FishgroundState setter raises ValuesChanged, so observers are told about state changes but not
 * about changes to ShipId or CollectTimeInSeconds. FillFromPO writes the private field directly,
 * so loading saved data raises no change notice.
 */
using Briletec.Persistence;

namespace Briletec
{
    public class FishgroundVO : ObservableVO<FishgroundVO>
    {
        public int Id;
        public int ParentSpotId;

        private FishgroundStateEnum fishgroundState;

        public int ShipId;
        public int CollectTimeInSeconds;

        public FishgroundVO(int id, int parentSpotId)
        {
            Id = id;
            ParentSpotId = parentSpotId;
        }

        public FishgroundStateEnum FishgroundState
        {
            get { return fishgroundState; }
            set
            {
                fishgroundState = value;
                ValuesChanged();
            }
        }

        public string TimerId
        {
            // Example: spot 101, fishground 2 gives "fishground_101_2". SpotService matches
            // finished timers against this exact string.
            get { return "fishground_" + ParentSpotId + "_" + Id; }
        }

        public void FillFromPO(FishgroundPO po)
        {
            var fishgroundState = (FishgroundStateEnum)po.FishgroundState;

            // A saved LOCKED state leaves the fishground as the definition set it.
            if (fishgroundState != FishgroundStateEnum.LOCKED)
            {
                this.fishgroundState = fishgroundState;
                ShipId = po.ShipId;
                CollectTimeInSeconds = po.CollectTimeInSeconds;
            }
        }

        public FishgroundPO GetPO()
        {
            var po = new FishgroundPO()
            {
                FishgroundState = (int)fishgroundState,
                ShipId = ShipId,
                CollectTimeInSeconds = CollectTimeInSeconds
            };

            return po;
        }
    }
}
