/*
 * Reads a string-to-string title data dictionary and fills two properties by deserializing the
 * JSON stored under each type's Id key with Json.NET. If an entry is missing, null or fails to
 * deserialize, its property becomes null. Deserialization failures are reported through the
 * Zenject-injected tracking service, so injection must happen before parsing.
 */
using UnityEngine;
using Newtonsoft.Json;
using Zenject;
using System.Collections.Generic;
using System;

namespace Briletec
{
    public class TitleDataService
    {
        [Inject] TrackingService trackingService;

        public TitleDataService()
        {}

        public TitelDataAppInfo TitelDataAppInfo { get; private set; }
        public TitleDataSpecialEvents TitleDataSpecialEvents { get; private set; }

        /// <summary>
        /// A null dictionary leaves both properties untouched. Any other call overwrites both, so a
        /// later dictionary without a key resets that property to null.
        /// </summary>
        public void ParseTitleData(Dictionary<string, string> titleData)
        {
            if (titleData == null)
                return;

            TitelDataAppInfo = ParseAppInfo(titleData);
            TitleDataSpecialEvents = ParseSpecialEvents(titleData);
        }

        private TitelDataAppInfo ParseAppInfo(Dictionary<string, string> titleData)
        {
            TitelDataAppInfo titleDataAppInfo = null;
            string jsonInfo;
            // TryGetValue sets jsonInfo to null when the key is absent, so the null check covers
            // both an absent key and a stored null.
            titleData.TryGetValue(TitelDataAppInfo.Id, out jsonInfo);
            if (jsonInfo != null)
            {
                try
                {
                    titleDataAppInfo = JsonConvert.DeserializeObject<TitelDataAppInfo>(jsonInfo);
                }
                catch (Exception ex)
                {
                    // The exception is tracked and then swallowed, so the method returns null.
                    trackingService.TrackException("ParseAppInfo", ex);
                }
            }
            return titleDataAppInfo;
        }

        private TitleDataSpecialEvents ParseSpecialEvents(Dictionary<string, string> titleData)
        {
            TitleDataSpecialEvents titleDataSpecialEvents = null;
            string jsonInfo;
            titleData.TryGetValue(TitleDataSpecialEvents.Id, out jsonInfo);
            if (jsonInfo != null)
            {
                try
                {
                    titleDataSpecialEvents = JsonConvert.DeserializeObject<TitleDataSpecialEvents>(jsonInfo);
                }
                catch (Exception ex)
                {
                    trackingService.TrackException("ParseSpecialEvents", ex);
                }
            }
            return titleDataSpecialEvents;
        }
    }
}
