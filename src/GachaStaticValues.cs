namespace Briletec
{
    /// <summary>
    /// Gacha box ids of the tackle boxes sold in the shop (GachaBoxDefinition.Id).
    /// </summary>
    public static class GachaStaticValues
    {
        public const int LOCAL_GACHA_SMALL_EQUIPMENT = 9101;
        public const int LOCAL_GACHA_MED_EQUIPMENT = 9102;
        public const int LOCAL_GACHA_BIG_EQUIPMENT = 9103;

        public const int LOCAL_GACHA_SMALL_CONSUMABLES = 9201;
        public const int LOCAL_GACHA_MED_CONSUMABLES = 9202;
        public const int LOCAL_GACHA_BIG_CONSUMABLES = 9203;
    }
}
