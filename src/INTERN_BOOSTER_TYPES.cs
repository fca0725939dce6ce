namespace Briletec
{
    /// <summary>
    /// Booster ids for product items: the BoosterType values.
    /// </summary>
    public static class INTERN_BOOSTER_TYPES
    {
        public const int SONAR = (int)BoosterType.SONAR;
        public const int DYNAMITE = (int)BoosterType.DYNAMITE;
        public const int SUPER_PULL = (int)BoosterType.SUPERPULL;
        public const int SLOW_MO = (int)BoosterType.SLOWMO;
    }
}
