using Zenject;

namespace Briletec
{
    /// <summary>
    /// Fired once when loading has finished.
    /// </summary>
    public class ApplicationGameLoadedSignal : Signal<ApplicationGameLoadedSignal>
    {
    }

    /// <summary>
    /// Fired when the app goes to or comes back from the background. SessionTimeInSeconds is the
    /// play time of the session that is pausing.
    /// </summary>
    public class ApplicationPauseStatusChangedSignal : Signal<ApplicationPauseStatusChangedSignal.Parameter, ApplicationPauseStatusChangedSignal>
    {
        public class Parameter
        {
            public readonly bool IsPause;
            public readonly bool NextPauseIsExit;
            public readonly int SessionTimeInSeconds;

            public Parameter(bool isPause, bool nextPauseIsExit, int sessionTimeInSeconds)
            {
                IsPause = isPause;
                NextPauseIsExit = nextPauseIsExit;
                SessionTimeInSeconds = sessionTimeInSeconds;
            }
        }
    }

    public class PhoneBackButtonPressedSignal : Signal<PhoneBackButtonPressedSignal>
    {
    }

    public class UpdateEverySecondSignal : Signal<UpdateEverySecondSignal>
    {
    }

    public class TimerFinishedSignal : Signal<TimerVO, TimerFinishedSignal>
    {
    }
}
