/*
 * Special event states. Inactive is zero, the default value.
 */
namespace Briletec {
public enum SpecialEventState {
	Inactive,
	Active,
	RewardPending,
	EventFailed,
}
}
