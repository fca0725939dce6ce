/*
 * Runs a server-driven leaderboard event in which each successful catch of a fish that SpotService
 * reports as a boss fish adds one to a saved count. ParseEventInfo reads from JSON which
 * leaderboard to use, StartEvent and StopEvent attach and detach the catch listener, and TimeUp
 * moves an active event to reward pending. The count is stored as JSON inside EventProgressPO, and
 * loading or changing it resubmits the total to the leaderboard while the event is running.
 * CollectReward then turns the player's rank into a reward box.
 */
using Briletec.Persistence;
using Newtonsoft.Json;
using Zenject;

namespace Briletec
{
    public class BossfishHuntEvent : SpecialEvent
    {
        public BossfishHuntEvent()
        {
            SpecialEventType = SpecialEventType.BossfishHunt;
            IsClientEvent = false;
            StartupPopup = PopupNameEnum.None;
            PanelPopup = PopupNameEnum.EventBossfishHuntPopup;
            StartupPopupInterval = 0;
            PanelIcon = "EventIcon_BossfishHunt";
            ShowInEventPanel = true;
            // Level window for AreStartRequirementsMet: level 4 and above, with int.MaxValue
            // serving as no upper cap.
            MinLevel = 4;
            MaxLevel = int.MaxValue;

            // Starts at a count of zero, so GetPO and ReportScore have progress to work with
            // before any saved state is loaded.
            EventProgress = new BossfishHuntEventProgress();
        }

        public BossfishHuntEventInfo EventInfo { get; private set; }
        public BossfishHuntEventProgress EventProgress { get; private set; }

        public class BossfishHuntEventInfo
        {
            public string LeaderboardId;
        }

        public class BossfishHuntEventProgress
        {
            public int Count = 0;
        }

        public LeaderboardId LeaderboardId { get; private set; }

        public override void ParseEventInfo(string eventInfoJson)
        {
            if (eventInfoJson != null)
            {
                EventInfo = JsonConvert.DeserializeObject<BossfishHuntEventInfo>(eventInfoJson);
                // The JSON string must exactly match a LeaderboardId member name, or Enum.Parse
                // throws. A null info string leaves both EventInfo and LeaderboardId as they were.
                LeaderboardId = (LeaderboardId) System.Enum.Parse(typeof(LeaderboardId), EventInfo.LeaderboardId);
            }
        }

        public override EventProgressPO GetPO()
        {
            // Only the count is stored, serialized to JSON in Progress. No start or end time is
            // written for this event.
            var po = new EventProgressPO()
            {
                Id = (int) SpecialEventType,
                Inst = EventInstance,
                State = (int) State,
                Progress = JsonConvert.SerializeObject(EventProgress)
            };
            return po;
        }

        public override void FillWithDefaults()
        {
            // With no saved progress, clears the player's score on the leaderboard so the new run
            // also starts from zero there.
            ResetScore();
        }

        public override void FillFromPO(EventProgressPO po)
        {
            State = (SpecialEventState)po.State;
            EventProgress = JsonConvert.DeserializeObject<BossfishHuntEventProgress>(po.Progress);
            // Pushes the restored count so the leaderboard matches the saved progress after a
            // load.
            ReportScore();
        }

        private void ReportScore()
        {
            if (IsRunning())
            {
                // Submits the full running total, not the increment.
                leaderboardService.SubmitLeaderboardScore(LeaderboardId, EventProgress.Count);
            }
        }

        private void ResetScore()
        {
            if (IsRunning())
            {
                leaderboardService.ResetLeaderboardScore(LeaderboardId);
            }
        }

        [Inject] private PlayerService playerService;
        [Inject] private SpotService spotService;
        [Inject] private OpenGachaBoxSignal openGachaBoxSignal;
        [Inject] private TrackingService trackingService;
        [Inject] private LeaderboardService leaderboardService;
        [Inject] private CatchFishResultSignal catchFishResultSignal;

        public override bool AreStartRequirementsMet()
        {
            if (playerService.PlayerLevel >= MinLevel && playerService.PlayerLevel <= MaxLevel)
            {
                return true;
            }
            return false;
        }

        public override void StartEvent()
        {
            if (State == SpecialEventState.Inactive)
            {
                State = SpecialEventState.Active;
            }
            // Listening begins even when State was not Inactive, so a resumed Active event keeps
            // counting. A RewardPending event also listens, but OnCatchFishResult ignores its
            // catches.
            catchFishResultSignal.Listen(OnCatchFishResult);
        }

        public override void StopEvent()
        {
            catchFishResultSignal.Unlisten(OnCatchFishResult);
        }

        public override void TimeUp()
        {
            if (State == SpecialEventState.Active)
            {
                State = SpecialEventState.RewardPending;
            }
        }

        public void CollectReward(int rank)
        {
            // Guarding on RewardPending makes a second call do nothing, because the state becomes
            // Inactive once the box is opened.
            if (State == SpecialEventState.RewardPending)
            {
                openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(GetRewardBoxId(rank)));
                trackingService.TrackSpecialEventComplete(SpecialEventType, true);
                State = SpecialEventState.Inactive;
            }
        }

        /// <summary>
        /// Maps rank to a box id in bands: rank 1, 2 to 10, 11 to 100, 101 to 500, and above 500.
        /// For example, rank 37 fails the first two tests and returns 9802. Ranks of 0 or below
        /// fall into the 2 to 10 band.
        /// </summary>
        public int GetRewardBoxId(int rank)
        {
            if (rank == 1)
            {
                return 9800;
            }
            else if (rank <= 10)
            {
                return 9801;
            }
            else if (rank <= 100)
            {
                return 9802;
            }
            else if (rank <= 500)
            {
                return 9803;
            }
            else
            {
                return 9804;
            }
        }

        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            if (State != SpecialEventState.Active) return;
            if (!catchFishResultVO.Success) return;

            // Only successful catches made in the Active state reach this point. Each boss fish
            // adds one to the count, the new total is resubmitted, and ValuesChanged is raised.
            bool isBossfish = spotService.IsBossFish(catchFishResultVO.FishLevelItem.FishVO.Definition.Id);
            if (isBossfish)
            {
                EventProgress.Count++;
                ReportScore();
                ValuesChanged();
            }
        }
    }
}
