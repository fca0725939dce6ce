/*
 * Reel hit outcomes. Miss is zero, the default value.
 */
namespace Briletec {
	public enum ReelHitResult {
		Miss,
		Medium,
		Full
	}
}
