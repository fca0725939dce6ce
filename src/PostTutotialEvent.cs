/*
 * Runs a client-side event for players at levels 2 to 3 that can start only once: the player must
 * unlock one particular spot before a fixed run time ends. InitEvent stamps local start and end
 * times, which GetPO stores as UTC server-time strings and FillFromPO reads back. While running,
 * the event rechecks the spot on start and on every spot unlock. Success moves it to reward
 * pending early; otherwise TimeUp chooses between reward pending and failed. CollectReward or
 * CollectFail then return it to inactive.
 */
using System;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class PostTutotialEvent : SpecialEvent
    {
        /// <summary>
        /// Compared against SpecialEventsService's start count, so with a value of 1 the event can
        /// begin only if it has never started before.
        /// </summary>
        public readonly int MaxStartCount = 1;
        /// <summary>
        /// Id of the spot whose unlocked flag decides success in AllTasksComplete.
        /// </summary>
        public readonly int UnlockSpotId = 106;
        public readonly int RewardBox = 9715;
        public readonly int RunTime = 259200; //72h*3600;

        public PostTutotialEvent()
        {
            SpecialEventType = SpecialEventType.PostTutotialEvent;
            IsClientEvent = true;
            StartupPopup = PopupNameEnum.EventPostTutorialPopup;
            PanelPopup = PopupNameEnum.EventPostTutorialPopup;
            PanelIcon = "EventIcon_PostTutorial";
            ShowInEventPanel = true;
            MinLevel = 2;
            MaxLevel = 3;
        }

        public override EventProgressPO GetPO()
        {
            var po = new EventProgressPO
            {
                Id = (int) SpecialEventType,
                Inst = EventInstance,
                State = (int) State,
                StartTime = TimeUtil.GetServerTimeString(LocalStartTime.ToUniversalTime()),
                EndTime = TimeUtil.GetServerTimeString(LocalEndTime.ToUniversalTime())
            };
            return po;
        }

        public override void FillFromPO(EventProgressPO po)
        {
            EventInstance = po.Inst;
            State = (SpecialEventState)po.State;
            LocalStartTime = TimeUtil.GetServerDateTime(po.StartTime);
            LocalEndTime = TimeUtil.GetServerDateTime(po.EndTime);
        }

        [Inject] private SpecialEventsService specialEventsService;
        [Inject] private PlayerService playerService;
        [Inject] private UnlockSpotSignal unlockSpotSignal;
        [Inject] private SpotService spotService;
        [Inject] private OpenGachaBoxSignal openGachaBoxSignal;
        [Inject] private TrackingService trackingService;

        public override bool AreStartRequirementsMet()
        {
            if (playerService.PlayerLevel >= MinLevel && playerService.PlayerLevel <= MaxLevel)
            {
                int eventStarts = specialEventsService.GetEventStartCount(SpecialEventType);
                if (eventStarts < MaxStartCount)
                {
                    return true;
                }
            }
            return false;
        }

        public override void InitEvent()
        {
            // Uses local time; GetPO converts both values to UTC when saving.
            LocalStartTime = DateTime.Now;
            LocalEndTime = DateTime.Now.AddSeconds(RunTime);
        }

        public override void StartEvent()
        {
            if (State == SpecialEventState.Inactive)
            {
                State = SpecialEventState.Active;
            }
            unlockSpotSignal.Listen(OnUnlockSpot);
            // Checking at once covers a spot that was already unlocked before the event started or
            // while it was stopped.
            CheckFinishParameter();
        }

        public override void StopEvent()
        {
            unlockSpotSignal.Unlisten(OnUnlockSpot);
        }

        public override void TimeUp()
        {
            if (State == SpecialEventState.Active)
            {
                // A final spot check picks the outcome: an unlocked spot gives RewardPending, and
                // a locked one gives EventFailed.
                State = AllTasksComplete() ? SpecialEventState.RewardPending : SpecialEventState.EventFailed;
            }
        }

        public void CollectReward()
        {
            if (State == SpecialEventState.RewardPending)
            {
                openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(RewardBox));
                State = SpecialEventState.Inactive;
                trackingService.TrackSpecialEventComplete(SpecialEventType, true);
            }
        }

        public void CollectFail()
        {
            // Only a failed event can be dismissed this way, and it is tracked as an unsuccessful
            // completion.
            if (State == SpecialEventState.EventFailed)
            {
                State = SpecialEventState.Inactive;
                trackingService.TrackSpecialEventComplete(SpecialEventType, false);
            }
        }

        private void OnUnlockSpot(UnlockSpotSignal.Parameter parameter)
        {
            // The signal parameter is ignored; any spot unlock triggers a recheck of the one
            // target spot.
            CheckFinishParameter();
        }

        private void CheckFinishParameter()
        {
            // Once the state is RewardPending, EventFailed or Inactive, further unlocks change
            // nothing.
            if (State != SpecialEventState.Active) return;

            if (AllTasksComplete())
            {
                State = SpecialEventState.RewardPending;
            }
        }

        private bool AllTasksComplete()
        {
            SpotVO spot = spotService.GetSpot(UnlockSpotId);
            return spot.IsUnlocked;
        }
    }
}
