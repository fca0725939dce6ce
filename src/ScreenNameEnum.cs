/*
 * Screen names. None is zero, so the default value means no screen.
 */
namespace Briletec {
	public enum ScreenNameEnum {
		None,
		MapScreen,
		TackleBoxScreen,
		AquariumScreen,
		GameplayScreen,
		CheatsScreen,
		ShipyardScreen,
		ShopScreen,
		TimedQuestScreen,
		TackleBoxConsumablesScreen,
		PopupScreen
	}
}
