/*
 * Carries the player level just reached, which the level-up popup shows and uses to look up its
 * reward box.
 */
namespace Briletec
{
    public class LevelUpPopupProperties : IPopupProperties
    {
        public int NewLevel; 

        public LevelUpPopupProperties(int newLevel)
        {
            this.NewLevel = newLevel;
        }
    }
}
