/*
 * Special event types with the explicit codes 100, 101 and 10000, which are not sequential.
 */
namespace Briletec {
	public enum SpecialEventType {
		PrimeTime = 100,
		BossfishHunt = 101,
		PostTutotialEvent = 10000
	}
}
