namespace Briletec
{
    /// <summary>
    /// A fish on the grid, caught in catch mode.
    /// </summary>
    public class FishLevelItem : BasicLevelItem
    {
        public FishVO FishVO;
        public int SpotId;
        public FishSizeCategoryEnum FishSizeCategory;
        public float Size;

        /// <summary>
        /// Fight factor set by the tutorials; 0 means the fish's own.
        /// </summary>
        public float CustomFFF;
        public bool IsAlwaysWin;

        public bool IsRecord;
        public bool WasCatchSuccessfull;

        /// <summary>
        /// Multipliers on the SC and XP a catch gives.
        /// </summary>
        public float ScBoost = 1f;
        public float XpBoost = 1f;

        public FishLevelItem() : base(LevelItemType.Item_Fish)
        {
        }

        public override RarityEnum Rarity
        {
            get { return FishVO.Rarity; }
        }

        /// <summary>
        /// Fish fight factor, compared with the equipment power level in catch mode: the fish's
        /// base strength grown by its size category.
        /// </summary>
        public float GetFFF()
        {
            if (CustomFFF > 0)
            {
                return CustomFFF;
            }
            return FishVO.Definition.BaseStrength * BalancingValues.FISH_STRENGTH_SIZE_FACTOR[(int) FishSizeCategory];
        }
    }
}
