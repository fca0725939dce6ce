/*
 * Where the shop was opened from. NO_TARGET is zero, the default value.
 */
namespace Briletec {
	public enum ShopSource {
		NO_TARGET,
		MAIN_NAVIGATION,
		WIDGET_MAIN,
		WIDGET_HC,
		WIDGET_SC,
		OUT_OF_HC,
		OUT_OF_SC,
		MORE_BAIT,
		MORE_BAIT_SELECTION,
		MORE_EQUIPMENT_PARTS,
		OFFER_PANEL,
		PRIME_TIME
	}
}
