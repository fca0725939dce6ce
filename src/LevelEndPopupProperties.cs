/*
 * Carries the reason a level ended; the level end popup builds its text key from it.
 */
namespace Briletec
{
    public class LevelEndPopupProperties : IPopupProperties
    {
        public LevelEndReason LevelEndReason;

        public LevelEndPopupProperties(LevelEndReason levelEndReason)
        {
            this.LevelEndReason = levelEndReason;
        }
    }
}
