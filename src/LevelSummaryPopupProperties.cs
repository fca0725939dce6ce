/*
 * Carries whether closing the summary should restart the spot instead of closing it.
 */
namespace Briletec
{
    public class LevelSummaryPopupProperties : IPopupProperties
    {
        public readonly bool RestartLevel;

        public LevelSummaryPopupProperties(bool restartLevel)
        {
            this.RestartLevel = restartLevel;
        }
    }
}
