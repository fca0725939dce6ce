/*
 * Parameterless Zenject signal: firing it only notifies subscribers and carries no data.
 */
using Zenject;

namespace Briletec
{
    public class CatchModeTutorialHitAndContinueSignal : Signal<CatchModeTutorialHitAndContinueSignal>
    {
    }
}
