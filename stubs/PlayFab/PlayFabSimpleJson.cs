// Stand-in for PlayFab's JSON helper (PlayFab.Json), handing the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace PlayFab.Json
{
    public static class PlayFabSimpleJson
    {
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
