/*
 * Overlay names. None is zero, the default value.
 */
namespace Briletec {
	public enum OverlayNameEnum {
		None,
		CurrencyOverlay,
		TutorialCharOverlay,
		TutorialGameplayBlockerOverlay,
		UpdateClientOverlay
	}
}
