/*
 * Tracks one collectible card's level and collected count against per-level cost lists from its
 * upgrade definition. The card-cost list's length sets the level cap, and the next-level index
 * picks entries from the card and soft-currency cost lists. The upgrade price is returned in one
 * reused price object whose SC entry is overwritten on each request.
 */
using Briletec.Definition;
using UnityEngine;

namespace Briletec
{
    public class CollectionCardVO : ICollectionCardVO
    {
        public readonly int ContentId;
        public readonly ICardUpgradeDefinition CardUpgradeDefinition;
        private int collectedCards;
        private readonly ProductPrice price = new ProductPrice();
        
        private LevelVO level = new LevelVO();

        public CollectionCardVO(int contentId, ICardUpgradeDefinition cardUpgradeDefinition)
        {
            ContentId = contentId;
            CardUpgradeDefinition = cardUpgradeDefinition;
            // With a card-cost list of 4 entries MaxLevel is 3, and an empty list gives -1.
            Level.MaxLevel = cardUpgradeDefinition.CardCost.IdList.Count - 1;
        }

        public int CollectedCards
        {
            get { return collectedCards; }
            set
            {
                collectedCards = value;
                // Setting any count, including zero, unlocks a card still at level 0.
                if (Level.CurrentLevel == 0)
                {
                    //at least level 1
                    Level.CurrentLevel = 1;
                }
            }
        }

        public LevelVO Level
        {
            get { return level; }
        }

        public bool IsUnlocked
        {
            get { return Level.CurrentLevel > 0; }
        }

        public bool CanBeUpgraded
        {
            get { return !Level.IsMaxLevel && HasEnoughCardsForUpgrade; }
        }

        public bool HasEnoughCardsForUpgrade
        {
            get { return CollectedCards >= CardCostForNextLevel; }
        }

        public int CardCostForNextLevel
        {
            // Uses NextLevel, which is clamped to MaxLevel, as the index, so at level 1 of max 3
            // this reads entry 2.
            get { return Level.IsMaxLevel ? 0 : CardUpgradeDefinition.CardCost.IdList[Level.NextLevel]; }
        }

        public int CardCostForLastLevel
        {
            // The index is the current level itself, so entry 0 is never read here.
            get { return Level.CurrentLevel == 1 ? 0 : CardUpgradeDefinition.CardCost.IdList[Level.CurrentLevel]; }
        }

        public int ScCostForNextLevel
        {
            get { return Level.IsMaxLevel ? 0 : CardUpgradeDefinition.ScCost.IdList[Level.NextLevel]; }
        }

        public ProductPrice GetPriceForUpgrade()
        {
            // Returns the same instance on each call, so a caller holding an earlier price sees it
            // change.
            price.Currency[CurrencyType.SC] = ScCostForNextLevel;
            return price;
        }
    }
}
