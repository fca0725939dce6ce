namespace Briletec
{
    /// <summary>
    /// StartScreen is the tab the profile popup opens on.
    /// </summary>
    public class PlayerProfilePopupProperties : IPopupProperties
    {
        public enum StartScreenEnum
        {
            Profile,
            Achivements,
            Ranking
        }

        public readonly StartScreenEnum StartScreen;

        public PlayerProfilePopupProperties(StartScreenEnum startScreen)
        {
            StartScreen = startScreen;
        }
    }
}
