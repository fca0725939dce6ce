/*
 * Event visibility codes start at 1, so the zero default matches no member.
 */
namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1, 
		Revealed = 2
	}
}
