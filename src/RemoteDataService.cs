/*
 * Data shapes for title data entries: app version rules and a list of special events, with each
 * container naming its key in a static Id.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace Briletec
{
    public class TitelDataAppInfo
    {
        public static readonly string Id = "AppInfo";
        
        public int MinVersion;
        /// <summary>
        /// Starts as an empty list, so it is never null unless explicitly assigned null.
        /// </summary>
        public List<int> InvalidVersions = new List<int>();
    }
    
    public class TitleDataSpecialEvents
    {
        public static readonly string Id = "SpecialEvents";
        public List<TitleDataEventInfo> Events;
    }

    public class TitleDataEventInfo
    {
        public int Id;
        public int Inst;
        public string Start;
        public string End;
        public bool IsOver;

		public string EventInfo;
    }
}
