/*
 * Equipment stat kinds, numbered implicitly from Attack as 0 to BossFishGuaranty as 10.
 */
namespace Briletec {

	public enum EquipmentStatEnum
	{
		Attack,
		Strength,
		Speed,
		CritChance,
		CritPower,
		FishRarityDistributionBonus,
		FishSizeDistributionBonus,
		FishTileDistributionBonus,
		MinRarityGuaranty,
		CatchOfTheDayGuaranty,
		BossFishGuaranty
	}
}
