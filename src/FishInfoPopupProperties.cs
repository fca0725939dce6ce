/*
 * Carries the fish value object that the fish info popup shows and upgrades.
 */
namespace Briletec
{
    public class FishInfoPopupProperties : IPopupProperties
    {
        public readonly FishVO FishVO; 

        public FishInfoPopupProperties(FishVO fishVO)
        {
            this.FishVO = fishVO;
        }    
    }
}
