/*
 * States a fishground can be in, from LOCKED to RECOVERING. Values follow declaration order from
 * zero.
 */
namespace Briletec {
	public enum FishgroundStateEnum {
		LOCKED,
		FREE,
		FISHING,
		COLLECT_REWARD,
		RECOVERING
	}
}
