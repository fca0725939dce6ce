/*
 * Ways a player can log in: a custom id, Google Play or Game Center.
 */
namespace Briletec
{
	public enum LoginMethod
	{
		CustomId,
		GooglePlay,
		GameCenter
	}
}
