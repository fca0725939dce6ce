/*
 * Wraps the special event handed to an event popup, which casts it to its own event type.
 */
namespace Briletec
{
    public class EventPopupProperties : IPopupProperties
    {
        public readonly SpecialEvent SpecialEvent;

        public EventPopupProperties(SpecialEvent specialEvent)
        {
            this.SpecialEvent = specialEvent;
        }
    }
}
