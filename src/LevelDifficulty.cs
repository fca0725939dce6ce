/*
 * Level difficulty tiers from TUTORIAL up to NIGHTMARE, in declaration order.
 */
namespace Briletec
{
	public enum LevelDifficulty
	{
		TUTORIAL,
		EASY,
		MEDIUM,
		HARD,
		NIGHTMARE
	}
}
