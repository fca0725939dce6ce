/*
 * Bundles the spot to show with whether the spot details popup opens fullscreen; both are fixed at
 * construction.
 */
namespace Briletec
{
    public class SpotDetailsPopupProperties : IPopupProperties
    {
        public readonly SpotVO SpotVO;
        public readonly bool IsFullscreen;

        public SpotDetailsPopupProperties(SpotVO spotVO, bool isFullscreen)
        {
            SpotVO = spotVO;
            IsFullscreen = isFullscreen;
        }
    }
}
