using Zenject;

namespace Briletec
{
    /// <summary>
    /// Fired when the in-game notifications of one kind changed, so badges and buttons refresh.
    /// </summary>
    public class NotificationUpdateSignal : Signal<NotificationUpdateSignal.Parameter, NotificationUpdateSignal>
    {
        public class Parameter
        {
            public readonly InGameNotificationType InGameNotificationType;

            public Parameter(InGameNotificationType inGameNotificationType)
            {
                InGameNotificationType = inGameNotificationType;
            }
        }
    }
}
