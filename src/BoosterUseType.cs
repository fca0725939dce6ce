/*
 * Two booster use contexts, Grid as 0 and Fight as 1.
 */
namespace Briletec {
	public enum BoosterUseType {
		Grid,
		Fight,
	}
}
