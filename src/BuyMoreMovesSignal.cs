/*
 * Declares the parameterless request signal for buying extra moves and its result signal, whose
 * Parameter carries only whether the purchase succeeded.
 */
using Zenject;

namespace Briletec
{
    public class BuyMoreMovesSignal : Signal<BuyMoreMovesSignal>
    {
    }

    public class BuyMoreMovesResultSignal : Signal<BuyMoreMovesResultSignal.Parameter, BuyMoreMovesResultSignal>
    {
        public class Parameter
        {
            public readonly bool Success;

            public Parameter(bool success)
            {
                Success = success;
            }
        }
    }
}
