/*
 * Two-way ad outcome enum, with Success fixed at 0 and Failed at 1.
 */
namespace Briletec {
	public enum AdResult {
		Success = 0,
		Failed = 1,
	}
}
