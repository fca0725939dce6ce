namespace Briletec
{
    /// <summary>
    /// Carries the currency the player lacks.
    /// </summary>
    public class OutOfCurrencyPopupProperties : IPopupProperties
    {
        public readonly CurrencyType CurrencyType;

        public OutOfCurrencyPopupProperties(CurrencyType currencyType)
        {
            CurrencyType = currencyType;
        }
    }
}
