/*
 * Three-way result enum whose values are fixed at 0, 1 and 2.
 */
namespace Briletec {
	public enum ActivationResult {
		True = 0,
		False = 1,
		Never = 2,
	}
}
