/*
 * Reasons a level ends: out of turns, out of items, or out of tiles.
 */
namespace Briletec
{
	public enum LevelEndReason
	{
		OUT_OF_TURNS,
		NO_MORE_ITEMS,
		NO_MORE_TILES
	}
}
