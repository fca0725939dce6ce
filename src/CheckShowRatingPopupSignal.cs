/*
 * Declares a parameterless Zenject signal for the rating-popup check. It carries no data.
 */
using Zenject;

namespace Briletec
{
    public class CheckShowRatingPopupSignal : Signal<CheckShowRatingPopupSignal>
    {
    }
}
