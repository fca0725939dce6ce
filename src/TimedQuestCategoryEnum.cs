/*
 * Timed quest categories from the daily challenge to the monthly quest.
 */
namespace Briletec {
	public enum TimedQuestCategoryEnum {
		DAILY_CHALLENGE,
		DAILY_QUEST,
		WEEKLY_QUEST,
		MONTHLY_QUEST
	}
}
