/*
 * Serializable save data for special events. Counter holds start counts per event type id, and
 * Client and Server hold progress records split by each event's IsClientEvent flag.
 */
using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    [Serializable]
    public class SpecialEventsServicePO : PersistentObject
    {
        public Dictionary<int, int> Counter = new Dictionary<int, int>();
        public List<EventProgressPO> Client = new List<EventProgressPO>();
        public List<EventProgressPO> Server = new List<EventProgressPO>();
    }

    [Serializable]
    public class EventProgressPO
    {
        public int Id;
        /// <summary>
        /// Server progress is matched back to a scheduled event by Id and Inst together.
        /// </summary>
        public int Inst;
        public int State;
        public string StartTime;
        public string EndTime;
        public string Progress;
    }
}
