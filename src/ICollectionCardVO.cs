/*
 * Read-only collection card view: cards collected, level card costs, unlock and upgrade flags, and
 * the level.
 */
namespace Briletec
{
	public interface ICollectionCardVO
	{
		int CollectedCards {
			get;
		}
		int CardCostForNextLevel {
			get;
		}
		int CardCostForLastLevel {
			get;
		}
		bool IsUnlocked {
			get;
		}
		bool CanBeUpgraded {
			get;
		}

		LevelVO Level {
			get;
		}
	}
}
