/*
 * Leaderboard collections numbered from 1. The zero default names no member.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1, 
		Social = 2
	}
}
