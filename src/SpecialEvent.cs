/*
 * Base for timed special events whose subclasses fill the virtual hooks for requirements, setup,
 * parsing and saving. The State setter raises ValuesChanged only on a real change, and
 * SpecialEventsService reacts to that. The time checks compare DateTime.Now strictly against the
 * local start and end times.
 */
using System;
using Briletec.Persistence;

namespace Briletec
{
    public abstract class SpecialEvent : ObservableVO<SpecialEvent>
    {
        public const string TimerPrefix = "SpecialEventTimerId_";

        private SpecialEventState state = SpecialEventState.Inactive;

        public SpecialEventState State
        {
            get
            {
                return state;
            }
            set
            {
                // Assigning the current state again raises nothing, so no-op assignments cause no
                // save or update signal.
                if (state != value)
                {
                    state = value;
                    ValuesChanged();
                }
            }
        }

        public SpecialEventType SpecialEventType { get; protected set; }
        public bool IsClientEvent { get; set; }

        public int EventInstance { get; set; }

        //all local dates
        public DateTime LocalStartTime { get; set; }
        public DateTime LocalEndTime { get; set; }

        public PopupNameEnum StartupPopup { get; protected set; }
        public PopupNameEnum PanelPopup { get; protected set; }
        public int StartupPopupInterval { get; protected set; }
        public bool ShowInEventPanel { get; protected set; }
        public string PanelIcon { get; protected set; }

        public int MinLevel { get; protected set; }
        public int MaxLevel { get; protected set; }

        public bool IsUpcomming()
        {
            return DateTime.Now < LocalStartTime;
        }

        public bool IsRunning()
        {
            var now = DateTime.Now;
            // Both comparisons are strict, so at exactly LocalStartTime or LocalEndTime the event
            // counts as not running.
            return now > LocalStartTime && now < LocalEndTime;
        }

        public bool IsOver()
        {
            return DateTime.Now > LocalEndTime;
        }

        public TimeSpan GetTimeLeft()
        {
            // The result turns negative once the end has passed; CheckFinishedEvents treats
            // anything below one second as timed out.
            return LocalEndTime.Subtract(DateTime.Now);
        }

        public string GetTimerId()
        {
            // The enum name is appended, e.g. "SpecialEventTimerId_PrimeTime"; the service
            // recognizes these timers by the prefix alone.
            return TimerPrefix + SpecialEventType;
        }

        public virtual bool AreStartRequirementsMet()
        {
            // With this default, the base class never passes the service's start checks.
            return false;
        }

        public virtual void InitEvent()
        {
        }

        public virtual void StartEvent()
        {
            State = SpecialEventState.Active;
        }

        public virtual void StopEvent()
        {
        }

        public virtual void TimeUp()
        {
            // Only an Active event becomes Inactive here; RewardPending or EventFailed events keep
            // their state.
            if (State == SpecialEventState.Active)
            {
                State = SpecialEventState.Inactive;
            }
        }

        public virtual void ParseEventInfo(string eventInfoJson)
        {
        }

        public virtual EventProgressPO GetPO()
        {
            // A null result makes SpecialEventsService.GetPO skip this event when saving.
            return null;
        }

        public virtual void FillWithDefaults()
        {
        }

        public virtual void FillFromPO(EventProgressPO po)
        {
        }

        public void DebugFinish()
        {
            State = SpecialEventState.RewardPending;
        }
    }
}
