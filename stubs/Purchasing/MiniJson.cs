// Stand-in for Unity IAP's MiniJSON (UnityEngine.Purchasing.MiniJSON), parsing with Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return ToPlain(JToken.ReadFrom(reader));
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    return o.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray a:
                    return a.Select(ToPlain).ToList();
                default:
                    return ((JValue) token).Value;
            }
        }
    }
}
