/*
 * Cast quality levels numbered 0, 1 and 2 in the listed order.
 */
namespace Briletec {
	public enum CastResult {
		OK,
		GOOD,
		PERFECT
	}
}
