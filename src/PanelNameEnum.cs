/*
 * Panel names for the interface. None is zero, so the default value means no panel.
 */
namespace Briletec {
	public enum PanelNameEnum {
		None,
		TopBar,
		BottomBarPanel,
		GameplayTopBar,
		GameplayBottomBar,
		GameplayStartSpotTopPanel,
		GameplayStartSpotBottomPanel,
		TimedChestPanel,
		ActivityChestPanel,
		TopBarHeaderCurrencyPanel,
		BottomBarBackPanel,
		OfferPanel,
		EventPanel
	}
}
