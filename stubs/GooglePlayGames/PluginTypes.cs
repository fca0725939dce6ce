// Stand-in for the Google Play Games plugin's internal types (GooglePlayGames, Com.Google.Android.Gms) that the plugin files kept in src name.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        Success
    }

    public enum ResponseStatus
    {
        Success
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public abstract class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
