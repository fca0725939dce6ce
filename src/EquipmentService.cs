using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Holds one EquipmentVO per equipment definition (cards and amounts) and one EquipmentSetVO
    /// per environment. Every change is saved and announced with EquipmentUpdatedSignal; set
    /// changes also with EquipmentSetUpdatedSignal.
    /// </summary>
    public class EquipmentService : PersistentModel<EquipmentServicePO>
    {
        [Inject] private EquipmentUpdatedSignal equipmentUpdatedSignal;
        [Inject] private EquipmentSetUpdatedSignal equipmentSetUpdatedSignal;

        public readonly Dictionary<int, EquipmentVO> EquipmentCollection = new Dictionary<int, EquipmentVO>();

        private readonly Dictionary<EnvironmentCategoryEnum, EquipmentSetVO> equipmentSets = new Dictionary<EnvironmentCategoryEnum, EquipmentSetVO>();

        /// <summary>
        /// The card upgrade costs of an equipment are the row whose Id is its rarity. A set holds
        /// every non-bait equipment of its environment and starts with the default bait.
        /// </summary>
        public void InitDefinitions(EquipmentDefinitionList equipmentDefinitionList, EquipmentCardUpgradeDefinition.EquipmentCardUpgradeDefinitionList equipmentCardUpgradeDefinitionList, EquipmentUpgradeDefinitionList equipmentUpgradeDefinitionList)
        {
            foreach (var equipmentDefinition in equipmentDefinitionList.EquipmentDefinition)
            {
                var cardUpgradeDefinition = equipmentCardUpgradeDefinitionList.EquipmentCardUpgradeDefinition.Find(d => d.Id == (int)equipmentDefinition.Rarity);
                var collectionCard = new CollectionCardVO(equipmentDefinition.Id, cardUpgradeDefinition);
                EquipmentCollection.Add(equipmentDefinition.Id, new EquipmentVO(equipmentDefinition, collectionCard, equipmentUpgradeDefinitionList.EquipmentUpgradeDefinition));
            }

            foreach (EnvironmentCategoryEnum environmentCategory in Enum.GetValues(typeof(EnvironmentCategoryEnum)))
            {
                var parts = EquipmentCollection.Values.Where(e => e.Definition.EnvironmentCategory == environmentCategory && e.Definition.EquipmentType != EquipmentTypeEnum.BAIT).ToList();
                var equipmentSetVO = new EquipmentSetVO(environmentCategory, parts);
                equipmentSetVO.Consumables[EquipmentTypeEnum.BAIT] = GetEquipment(BalancingValues.DEFAULT_BAIT);
                equipmentSets.Add(environmentCategory, equipmentSetVO);
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public EquipmentVO GetEquipment(int equipmentId)
        {
            EquipmentVO equipmentVO;
            EquipmentCollection.TryGetValue(equipmentId, out equipmentVO);
            return equipmentVO;
        }

        public List<EquipmentVO> GetEquipmentList(EquipmentTypeEnum equipmentType)
        {
            return EquipmentCollection.Values.Where(e => e.Definition.EquipmentType == equipmentType).ToList();
        }

        public EquipmentSetVO GetEquipmentSetForEnvironment(EnvironmentCategoryEnum environmentCategory)
        {
            return equipmentSets[environmentCategory];
        }

        public bool HasUpgradesReadyForEnvironment(EnvironmentCategoryEnum environmentCategory)
        {
            return equipmentSets[environmentCategory].Parts.Any(e => e.Definition.IsUpgradeable && e.CollectionCard.CanBeUpgraded);
        }

        /// <summary>
        /// Makes the set of an environment castable: a set the save does not hold yet (saves from
        /// before sets, or an environment reached without its set reward) is unlocked, and a
        /// chosen bait that has run out falls back to the default bait.
        /// </summary>
        public void LegacyCheckEquipmentSet(EnvironmentCategoryEnum environmentCategory)
        {
            var equipmentSetVO = equipmentSets[environmentCategory];
            if (!equipmentSetVO.IsUnlocked)
            {
                UnlockEquipmentSet(environmentCategory);
            }

            CheckBait(equipmentSetVO);
        }

        /// <summary>
        /// A chosen bait that has run out falls back to the default bait.
        /// </summary>
        public void CheckBait(EquipmentSetVO equipmentSetVO)
        {
            var baitVO = equipmentSetVO.GetConsumableVO(EquipmentTypeEnum.BAIT);
            if (!baitVO.Definition.IsUnlimited && baitVO.Amount <= 0)
            {
                ChooseConsumable(equipmentSetVO, GetEquipment(BalancingValues.DEFAULT_BAIT));
            }
        }

        /// <summary>
        /// The consumable the set's next run uses up; saved at once.
        /// </summary>
        public void ChooseConsumable(EquipmentSetVO equipmentSetVO, EquipmentVO consumableVO)
        {
            equipmentSetVO.Consumables[consumableVO.Definition.EquipmentType] = consumableVO;
            PersistModel();
            equipmentSetUpdatedSignal.Fire(equipmentSetVO);
        }

        /// <summary>
        /// Unlocking a set hands over one card of each of its common upgradeable parts that is
        /// still locked.
        /// </summary>
        public void UnlockEquipmentSet(EnvironmentCategoryEnum environmentCategory)
        {
            var equipmentSetVO = equipmentSets[environmentCategory];
            if (equipmentSetVO.IsUnlocked)
            {
                return;
            }

            equipmentSetVO.IsUnlocked = true;
            foreach (var equipmentVO in equipmentSetVO.Parts)
            {
                if (equipmentVO.Definition.IsUpgradeable && equipmentVO.Rarity == RarityEnum.COMMON && !equipmentVO.CollectionCard.IsUnlocked)
                {
                    equipmentVO.CollectionCard.CollectedCards += 1;
                    equipmentUpdatedSignal.Fire(equipmentVO);
                }
            }

            PersistModel();
            equipmentSetUpdatedSignal.Fire(equipmentSetVO);
        }

        /// <summary>
        /// Adds to (or with a negative amount takes from) the amount owned, e.g. bait.
        /// </summary>
        public void ChangeEquipmentAmount(int equipmentId, int amount)
        {
            var equipmentVO = GetEquipment(equipmentId);
            equipmentVO.Amount += amount;
            EquipmentChanged(equipmentVO);
        }

        public void CollectCard(int equipmentId, int amount)
        {
            var equipmentVO = GetEquipment(equipmentId);
            equipmentVO.CollectionCard.CollectedCards += amount;
            EquipmentChanged(equipmentVO);
        }

        /// <summary>
        /// The cards for the next level are used up; the SC price is paid by the caller. An
        /// upgraded part of an unlocked set changes that set's stats.
        /// </summary>
        public void UpgradeCard(int equipmentId)
        {
            var equipmentVO = GetEquipment(equipmentId);
            var collectionCard = equipmentVO.CollectionCard;
            collectionCard.CollectedCards -= collectionCard.CardCostForNextLevel;
            collectionCard.Level.CurrentLevel++;
            EquipmentChanged(equipmentVO);

            var equipmentSetVO = equipmentSets[equipmentVO.Definition.EnvironmentCategory];
            if (equipmentSetVO.IsUnlocked && equipmentSetVO.Parts.Contains(equipmentVO))
            {
                equipmentSetUpdatedSignal.Fire(equipmentSetVO);
            }
        }

        private void EquipmentChanged(EquipmentVO equipmentVO)
        {
            PersistModel();
            equipmentUpdatedSignal.Fire(equipmentVO);
        }

        public override void FillWithDefaults()
        {
            GetEquipment(BalancingValues.START_BAIT).Amount = BalancingValues.START_BAIT_AMOUNT;
        }

        /// <summary>
        /// Saves equipment that is owned or has an unlocked card, and the unlocked sets with their
        /// chosen bait.
        /// </summary>
        public override EquipmentServicePO GetPO()
        {
            var po = new EquipmentServicePO();
            foreach (var equipmentVO in EquipmentCollection.Values.Where(e => e.Amount != 0 || e.CollectionCard.IsUnlocked))
            {
                po.EquipmentList.Add(new EquipmentPO
                {
                    Id = equipmentVO.Definition.Id,
                    Cards = equipmentVO.CollectionCard.CollectedCards,
                    Level = equipmentVO.CollectionCard.Level.CurrentLevel,
                    Amount = equipmentVO.Amount
                });
            }

            foreach (var equipmentSetVO in equipmentSets.Values.Where(s => s.IsUnlocked))
            {
                po.EquipmentSetList.Add(new EquipmentSetPO
                {
                    EnvironmentCategory = (int)equipmentSetVO.EnvironmentCategory,
                    BaitId = equipmentSetVO.GetConsumableVO(EquipmentTypeEnum.BAIT).Definition.Id
                });
            }
            return po;
        }

        /// <summary>
        /// Saved equipment missing from the definitions is skipped. The level is set before the
        /// cards, since setting cards on a level 0 card raises it to 1.
        /// </summary>
        public override void FillFromPO(EquipmentServicePO po)
        {
            foreach (var equipmentPO in po.EquipmentList)
            {
                var equipmentVO = GetEquipment(equipmentPO.Id);
                if (equipmentVO == null)
                {
                    continue;
                }
                equipmentVO.Amount = equipmentPO.Amount;
                equipmentVO.CollectionCard.Level.CurrentLevel = equipmentPO.Level;
                if (equipmentPO.Level > 0)
                {
                    equipmentVO.CollectionCard.CollectedCards = equipmentPO.Cards;
                }
            }

            foreach (var equipmentSetPO in po.EquipmentSetList)
            {
                var equipmentSetVO = equipmentSets[(EnvironmentCategoryEnum)equipmentSetPO.EnvironmentCategory];
                equipmentSetVO.IsUnlocked = true;
                equipmentSetVO.Consumables[EquipmentTypeEnum.BAIT] = GetEquipment(equipmentSetPO.BaitId);
            }
        }
    }
}
