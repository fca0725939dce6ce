/*
 * Holds the fishground whose running fishing or recovery timer the skip popup offers to end.
 */
namespace Briletec
{
    public class SkipFishgroundPopupProperties : IPopupProperties
    {
        public readonly FishgroundVO FishgroundVO;

        public SkipFishgroundPopupProperties(FishgroundVO fishgroundVO)
        {
            FishgroundVO = fishgroundVO;
        }
    }
}
