/*
 * Carries the gacha box value object passed to the popup that opens it.
 */
namespace Briletec
{
    public class OpenBoxPopupProperties : IPopupProperties
    {
        public readonly GachaBoxVO GachaBoxVO;

        public OpenBoxPopupProperties(GachaBoxVO gachaBoxVO)
        {
            this.GachaBoxVO = gachaBoxVO;
        }
    }
}
