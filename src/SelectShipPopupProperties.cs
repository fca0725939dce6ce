namespace Briletec
{
    /// <summary>
    /// The free fishground the SelectShipPopup sends a ship to.
    /// </summary>
    public class SelectShipPopupProperties : IPopupProperties
    {
        public readonly FishgroundVO FishgroundVO;

        public SelectShipPopupProperties(FishgroundVO fishgroundVO)
        {
            FishgroundVO = fishgroundVO;
        }
    }
}
