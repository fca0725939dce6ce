/*
 * Manages special events from two sources: client events start when their requirements are met,
 * and server events follow the title data schedule. Started events go into ActiveEvents, each with
 * a timer. Changes to their state are saved and announced through specialEventsUpdatedSignal, and
 * an event that turns Inactive is removed. InitDefinitions must run first to hook the signals.
 * After the game loads, client events are checked, and once server time is known, the schedule is
 * parsed and matched against saved progress. Every second, the server list is checked again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class SpecialEventsService : PersistentModel<SpecialEventsServicePO>
    {
        [Inject]
        private SpecialEventFactory specialEventFactory;

        [Inject]
        private SpecialEventsUpdatedSignal specialEventsUpdatedSignal;

        [Inject]
        private PlayFabService playFabService;

        [Inject]
        private TitleDataService titleDataService;

        [Inject]
        private TimerService timerService;

        [Inject]
        private LessonService lessonService;

        [Inject]
        private TimerFinishedSignal timerFinishedSignal;

        [Inject]
        private UpdateEverySecondSignal updateEverySecondSignal;

        [Inject]
        private ApplicationGameLoadedSignal applicationGameLoadedSignal;

        [Inject]
        private LevelUpSignal levelUpSignal;

        [Inject]
        private OpenPopupSignal openPopupSignal;

        /// <summary>
        /// Set once startup popups have been shown; nothing here resets it, so they appear at most
        /// once per service instance.
        /// </summary>
        private bool startupPopupsShown;

        /// <summary>
        /// Maps event type id to start count; it is copied into and out of the save data.
        /// </summary>
        public Dictionary<int, int> EventCounter = new Dictionary<int, int>();
        /// <summary>
        /// These are only templates for the requirement check; each start creates a fresh instance
        /// from the factory.
        /// </summary>
        public readonly List<SpecialEvent> AvailableClientEvents = new List<SpecialEvent>();

        public readonly List<SpecialEvent> ServerEventList = new List<SpecialEvent>();
        /// <summary>
        /// Saved server progress waits here from FillFromPO until ParseServerEvents matches it
        /// against the schedule.
        /// </summary>
        public List<EventProgressPO> ServerEventProgress = new List<EventProgressPO>();

        public readonly List<SpecialEvent> ActiveEvents = new List<SpecialEvent>();

        public void InitDefinitions()
        {
            timerFinishedSignal.Listen(OnTimerFinished);
            updateEverySecondSignal.Listen(OnUpdateEverySecond);
            applicationGameLoadedSignal.Listen(OnApplicationGameLoaded);
            levelUpSignal.Listen(OnLevelUp);

            AvailableClientEvents.Add(specialEventFactory.Create(SpecialEventType.PostTutotialEvent));
        }

        private void OnTimerFinished(TimerVO timerVO)
        {
            // Any special event timer triggers a check of all active events, not just the event
            // that owns the timer.
            if (timerVO.TimerId.Contains(SpecialEvent.TimerPrefix))
            {
                CheckFinishedEvents();
            }
        }

        private void OnUpdateEverySecond()
        {
            // The server list is checked every second, so scheduled events start and end without
            // waiting for a timer.
            CheckStartingServerEvents();
        }

        private void OnApplicationGameLoaded()
        {
            CheckStartingClientEvents();

            // Subscribing first and then calling at once when server time is already known covers
            // both orders in which time and loading can arrive.
            playFabService.ServerTimeUpdated += OnServerTimeUpdated;
            if (playFabService.HasServerTime())
                OnServerTimeUpdated();
        }

        private void OnLevelUp()
        {
            CheckStartingClientEvents();
            CheckStartingServerEvents();
        }

        public SpecialEvent GetRunningEvent(SpecialEventType specialEventType)
        {
            return ActiveEvents.Find(e => e.SpecialEventType == specialEventType);
        }

        public int GetEventStartCount(SpecialEventType specialEventType)
        {
            int count;
            // A type that was never counted leaves count at 0.
            EventCounter.TryGetValue((int)specialEventType, out count);
            return count;
        }

        private void CheckStartingClientEvents()
        {
            foreach (var specialEvent in AvailableClientEvents)
            {
                //if event is already running, dont start it again
                var eventIsNotRunning = GetRunningEvent(specialEvent.SpecialEventType) == null;
                if (!eventIsNotRunning) continue;

                if (specialEvent.AreStartRequirementsMet())
                {
                    // A fresh instance is started rather than the template, so the template stays
                    // available for later checks.
                    var newEvent = specialEventFactory.Create(specialEvent.SpecialEventType);
                    newEvent.InitEvent();
                    StartEvent(newEvent);
                    DictionaryHelper.CountToDictionary(EventCounter, (int)newEvent.SpecialEventType, 1);
                    // The save happens right after each start, so the new counter and event
                    // survive a restart.
                    PersistModel();
                }
            }
        }

        private void CheckStartingServerEvents()
        {
            foreach (var specialEvent in ServerEventList)
            {
                // Branch order matters: a running event that meets its requirements starts; an
                // over, still Active event times out; any other non-Inactive event, such as one
                // restored with RewardPending, is also passed to StartEvent. StartEvent ignores
                // events already in ActiveEvents, so repeating this every second is harmless.
                if (specialEvent.IsRunning() && specialEvent.AreStartRequirementsMet())
                {
                    StartEvent(specialEvent);
                }
                else if (specialEvent.IsOver() && specialEvent.State == SpecialEventState.Active)
                {
                    specialEvent.TimeUp();
                }
                else if (specialEvent.State != SpecialEventState.Inactive)
                {
                    StartEvent(specialEvent);
                }
            }
        }

        private void CheckFinishedEvents()
        {
            var timedOutEvents =
                ActiveEvents.Where(specialEventVO => specialEventVO.GetTimeLeft().TotalSeconds < 1f).ToList();
            foreach (var timedOutEvent in timedOutEvents)
            {
                timedOutEvent.TimeUp();
            }
        }

        private void StartEvent(SpecialEvent specialEvent)
        {
            //if this event is already running, nothing to do here
            if (ActiveEvents.Contains(specialEvent)) return;

            specialEvent.StartEvent();
            // The handler is attached after specialEvent.StartEvent, so it misses any
            // ValuesUpdated raised inside that call.
            specialEvent.ValuesUpdated += OnValuesUpdated;

            // The cast truncates, e.g. 90.7 seconds left gives a 90 second timer.
            var seconds = (int)specialEvent.GetTimeLeft().TotalSeconds;
            timerService.AddTimer(specialEvent.GetTimerId(), seconds, true);

            ActiveEvents.Add(specialEvent);
            specialEventsUpdatedSignal.Fire();
        }

        private void OnValuesUpdated(SpecialEvent specialEvent)
        {
            switch (specialEvent.State)
            {
                case (SpecialEventState.Inactive):
                {
                    // Ending the event and rechecking client events lets a client event of the
                    // same type start again, since the check only skips types that are still
                    // running.
                    EndEvent(specialEvent);
                        
                    CheckStartingClientEvents();

                    break;
                }

                case (SpecialEventState.Active):
                    break;

                case (SpecialEventState.RewardPending):
                    break;

                case (SpecialEventState.EventFailed):
                    break;
            }

            // Every state change is saved and announced, even in the states that need no other
            // action.
            PersistModel();
            specialEventsUpdatedSignal.Fire();
        }

        private void EndEvent(SpecialEvent specialEvent)
        {
            specialEvent.StopEvent();
            // Unsubscribing stops a removed event's later changes from triggering saves.
            specialEvent.ValuesUpdated -= OnValuesUpdated;

            ActiveEvents.Remove(specialEvent);

            timerService.DeleteTimer(specialEvent.GetTimerId());
        }

        private void OnServerTimeUpdated()
        {
            ParseServerEvents();

            CheckStartingServerEvents();

            ShowStartupPopups();
        }

        private void ParseServerEvents()
        {
            // The list is rebuilt from title data on every server time update.
            ServerEventList.Clear();

            // Now we have the Server time and can convert all dates to local times
            var titleDataSpecialEvents = titleDataService.TitleDataSpecialEvents;
            if (titleDataSpecialEvents != null)
            {
                foreach (var titleDataEventInfo in titleDataSpecialEvents.Events)
                {
                    var se = specialEventFactory.CreateFromTitleDataEventInfo(titleDataEventInfo);
                    if (se != null)
                    {
                        var progressPO = ServerEventProgress.Find(
                            po => po.Id == (int)se.SpecialEventType && po.Inst == se.EventInstance);
                        if (progressPO != null)
                        {
                            se.FillFromPO(progressPO);
                        }
                        else
                        {
                            se.FillWithDefaults();
                        }

                        ServerEventList.Add(se);
                    }
                }
            }

            // Saved server progress is consumed by this first parse after loading; later parses
            // find no match and use defaults.
            ServerEventProgress.Clear();
        }

        public void ShowStartupPopups()
        {
            //Lesson in progress -> do not show startup popup yet.
            if (lessonService.IsLessonActive())
                return;

            if (ActiveEvents.Count > 0 && !startupPopupsShown)
            {
                // The flag is set only when events exist, so a call made while ActiveEvents is
                // empty can still show popups later.
                startupPopupsShown = true;
                foreach (var specialEvent in ActiveEvents)
                {
                    // Events without a startup popup are skipped.
                    if (specialEvent.StartupPopup != PopupNameEnum.None)
                    {
                        openPopupSignal.Fire(new OpenPopupSignal.Parameter(specialEvent.StartupPopup,
                            new EventPopupProperties(specialEvent)));
                    }
                }
            }
        }

        public override SpecialEventsServicePO GetPO()
        {
            var po = new SpecialEventsServicePO()
            {
                Counter = new Dictionary<int, int>(EventCounter)
            };

            foreach (var activeEvent in ActiveEvents)
            {
                //skip inactive events
                if (activeEvent.State == SpecialEventState.Inactive)
                    continue;

                var eventProgress = activeEvent.GetPO();
                if (eventProgress == null)
                    continue;

                // Client progress is restored and started at once in FillFromPO, while server
                // progress waits for the title data schedule.
                if (activeEvent.IsClientEvent)
                {
                    po.Client.Add(eventProgress);
                }
                else
                {
                    po.Server.Add(eventProgress);
                }
            }

            return po;
        }

        public override void FillFromPO(SpecialEventsServicePO po)
        {
            // Copies keep later changes to the loaded PO out of the service's state.
            EventCounter = new Dictionary<int, int>(po.Counter);
            ServerEventProgress = new List<EventProgressPO>(po.Server);

            foreach (var eventProgressPO in po.Client)
            {
                var specialEvent = specialEventFactory.CreateFromEventProgress(eventProgressPO);
                // Client events are restored and started at once, without checking their
                // requirements; an unknown id is skipped.
                if (specialEvent != null)
                {
                    StartEvent(specialEvent);
                }
            }
        }
    }
}
