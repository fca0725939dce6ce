/*
 * Builds SpecialEvent subclasses through the Zenject container, so their injected fields are
 * filled. There are three entry points: a bare event by type, a scheduled event from title data,
 * and an event restored from saved progress. The last two both go through Create.
 */
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class SpecialEventFactory
    {
        [Inject]
        private DiContainer diContainer;

        [Inject]
        private PlayFabService playFabService;

        public SpecialEvent Create(SpecialEventType specialEventType)
        {
            // Any type not handled by the switch leaves this null, and the caller receives null.
            SpecialEvent specialEvent = null;

            switch (specialEventType)
            {
                case SpecialEventType.PrimeTime:
                {
                    specialEvent = diContainer.Instantiate<PrimeTimeEvent>();
                    break;
                }

                case SpecialEventType.BossfishHunt:
                    specialEvent = diContainer.Instantiate<BossfishHuntEvent>();
                    break;

                case SpecialEventType.PostTutotialEvent:
                    specialEvent = diContainer.Instantiate<PostTutotialEvent>();
                    break;
            }

            return specialEvent;
        }

        public SpecialEvent CreateFromTitleDataEventInfo(TitleDataEventInfo titleDataEventInfo)
        {
            // The title data Id is cast to the enum; an id with no case yields null, and nothing
            // is filled.
            var specialEvent = Create((SpecialEventType)titleDataEventInfo.Id);
            if (specialEvent != null)
            {
                specialEvent.EventInstance = titleDataEventInfo.Inst;

                var dt = TimeUtil.GetServerDateTime(titleDataEventInfo.Start);
                // Server time is shifted by DeltaServerTime seconds into local time, e.g. a
                // 12:00:00 start with a delta of -30 becomes 11:59:30.
                specialEvent.LocalStartTime = dt.AddSeconds(playFabService.DeltaServerTime);

                dt = TimeUtil.GetServerDateTime(titleDataEventInfo.End);
                specialEvent.LocalEndTime = dt.AddSeconds(playFabService.DeltaServerTime);

                // Parsing runs after both times are set; the base implementation ignores the text.
                specialEvent.ParseEventInfo(titleDataEventInfo.EventInfo);
            }

            return specialEvent;
        }

        public SpecialEvent CreateFromEventProgress(EventProgressPO eventProgressPO)
        {
            // Create returns null for an unknown id, and null is then returned without filling.
            var specialEvent = Create((SpecialEventType)eventProgressPO.Id);
            if (specialEvent != null)
            {
                specialEvent.FillFromPO(eventProgressPO);
            }

            return specialEvent;
        }
    }
}
