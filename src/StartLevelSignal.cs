/*
 * Zenject signal that passes a GeneratedLevel directly as its payload.
 */
using Zenject;

namespace Briletec
{
    public class StartLevelSignal : Signal<GeneratedLevel, StartLevelSignal>
    {
    }
}
