/*
 * Zenject signal with no payload; subscribers learn only that it fired.
 */
using Zenject;

namespace Briletec
{
    public class InitSpotSignal : Signal<InitSpotSignal>
    {
    }
}
