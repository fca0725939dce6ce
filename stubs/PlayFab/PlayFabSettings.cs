// Stand-in for PlayFab's settings, error and request-type types (PlayFab), for running the game without the PlayFab SDK.
namespace PlayFab
{
    public enum WebRequestType
    {
        UnityWww
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
        public static WebRequestType RequestType;
        public static bool CompressApiData = true;
    }

    public enum PlayFabErrorCode
    {
        Success,
        UnknownError,
        InvalidParams,
        NotAuthenticated,
        AccountNotFound,
        AccountAlreadyLinked,
        LinkedAccountAlreadyClaimed,
        NameNotAvailable,
        InvalidReceipt
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public override string ToString()
        {
            return Error + ": " + ErrorMessage;
        }
    }
}
