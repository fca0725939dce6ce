namespace Briletec
{
    /// <summary>
    /// Soft (Item_SC) or hard (Item_HC) currency; Amount is paid out on collect.
    /// </summary>
    public class CurrencyItem : BasicLevelItem
    {
        public CurrencyItem(LevelItemType type) : base(type)
        {
        }
    }
}
