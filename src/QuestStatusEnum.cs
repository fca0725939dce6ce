/*
 * Quest status progression: open, reward pending, complete.
 */
namespace Briletec {
	public enum QuestStatusEnum {
		OPEN,
		REWARD_PENDING,
		COMPLETE
	}
}
