namespace Briletec
{
    /// <summary>
    /// A fish card offer of the market: each sale removes one card of ItemId and pays SellPrice,
    /// until SellLimit sales are made.
    /// </summary>
    public class MarketItemVO
    {
        public int ItemId;
        public int SellPrice;
        public CurrencyType SellPriceCurrencyType;
        public int SellCounter;
        public int SellLimit;

        public bool IsComplete()
        {
            return SellCounter >= SellLimit;
        }
    }
}
