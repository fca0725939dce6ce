namespace Briletec
{
    /// <summary>
    /// ShopSource tells which shop section the popup was opened for.
    /// </summary>
    public class ShopPopupProperties : IPopupProperties
    {
        public readonly bool IsFullscreen;
        public readonly ShopSource ShopSource;

        public ShopPopupProperties(bool isFullscreen, ShopSource shopSource)
        {
            IsFullscreen = isFullscreen;
            ShopSource = shopSource;
        }
    }
}
