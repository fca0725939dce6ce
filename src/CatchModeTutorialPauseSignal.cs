/*
 * Zenject signal with no payload, so subscribers learn only that it fired.
 */
using Zenject;

namespace Briletec
{
    public class CatchModeTutorialPauseSignal : Signal<CatchModeTutorialPauseSignal>
    {
    }
}
