/*
 * Declares two signal types whose parameters are fixed at construction. One reports which currency
 * changed. The other reports a product grant. RefillEnergyPopupView listens to the grant signal
 * and checks Success before it reads the product id.
 */
using Zenject;

namespace Briletec
{
    public class CurrencyUpdatedSignal : Signal<CurrencyUpdatedSignal.Parameter, CurrencyUpdatedSignal>
    {
        public class Parameter
        {
            /// <summary>
            /// The currency whose balance changed.
            /// </summary>
            public readonly CurrencyType CurrencyType;

            public Parameter(CurrencyType currencyType)
            {
                CurrencyType = currencyType;
            }
        }
    }

    /// <summary>
    /// Reports the outcome of a product grant; ProductDefinition can be null on failure.
    /// </summary>
    public class ProductGrantedSignal : Signal<ProductGrantedSignal.Parameter, ProductGrantedSignal>
    {
        public class Parameter
        {
            public readonly ProductDefinition ProductDefinition;
            /// <summary>
            /// Listeners should test this first. A failed grant may carry a null ProductDefinition.
            /// </summary>
            public readonly bool Success;

            public Parameter(ProductDefinition productDefinition, bool success)
            {
                ProductDefinition = productDefinition;
                Success = success;
            }
        }
    }
}
