namespace Briletec
{
    /// <summary>
    /// Unity Ads placement ids of the rewarded video products. The bottle uses the placement
    /// CollectablesService checks before a bottle spawns.
    /// </summary>
    public static class MyUnityAdsService
    {
        public const string VIDEO_HC = "hcRewardVideo";
        public const string VIDEO_ENERGY = "energyRewardVideo";
        public const string VIDEO_DOUBLE_FISH_REWARD = "doubleFishRewardVideo";
        public const string VIDEO_BOTTLE = "retryfishRewardVideo";
        public const string VIDEO_FREE_BOX = "freeBoxRewardVideo";
    }
}
