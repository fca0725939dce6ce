/*
 * Builds display text for game data by joining a fixed key prefix with an id or an enum member
 * name and resolving it through L10N.GetTextId, so a missing translation shows the key itself.
 * Item names go through the GetItemName overloads, where the IItem form hides locked fish and
 * equipment behind the question-mark text. Quest, achievement and equipment stat texts choose
 * format arguments per type, and the fish quests ask the injected fish service whether a fish is
 * unlocked.
 */
using UnityEngine;
using TMPro;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Converts static data objects to string representations.
    /// Use for UI text generation.
    /// </summary>
    public class StringFactory
    {
        /// <summary>
        /// Zenject fills this field only when the factory is resolved from its container; only the
        /// fish quest descriptions use it.
        /// </summary>
        [Inject]
        private FishService fishService;

        public StringFactory()
        {
            
        }

        // General
        #region

        public string GetItemName(ProductItem productItem)
        {
            // Resolves by type and id alone, so no unlock check applies to product items.
            return GetItemName(productItem.ItemType, productItem.ItemId);
        }

        public string GetItemName(IItem item, bool showLockedItems = false)
        {
            // A null item yields null rather than a fallback text.
            if (item == null)
            {
                return null;
            }
            
            string retVal;
            switch (item.ItemType)
            {
                case ItemTypeEnum.EQUIPMENT:
                    // Equipment and fish items must be EquipmentVO and FishVO here; the cast
                    // throws for any other implementation. Their name shows only when
                    // showLockedItems is set or the collection card is unlocked, otherwise the
                    // question-mark text.
                    EquipmentVO equipmentVO = (EquipmentVO)item;
                    retVal = showLockedItems || equipmentVO.CollectionCard.IsUnlocked ? GetItemName(item.ItemType, item.ItemId) : L10N.GetTextId("Common_Questionmarks");
                    break;
                case ItemTypeEnum.FISH:
                    FishVO fishVO = (FishVO)item;
                    retVal = showLockedItems || fishVO.CollectionCard.IsUnlocked ? GetItemName(item.ItemType, item.ItemId) : L10N.GetTextId("Common_Questionmarks");
                    break;
                default:
                    // Other item types have no lock state and always resolve by type and id.
                    retVal = GetItemName(item.ItemType, item.ItemId);
                    break;
            }

            return retVal ?? item.ItemType + "_" + item.ItemId;
        }

        public string GetItemName(ItemTypeEnum itemType, int itemId)
        {
            string itemName = null;
            // For currency, booster and equipment-set items the id is the enum value, cast back to
            // pick the key; equipment and fish names are always looked up as unlocked here.
            switch (itemType)
            {
                case ItemTypeEnum.CURRENCY:
                    itemName = GetCurrencyName((CurrencyType)itemId);
                    break;
                case ItemTypeEnum.EQUIPMENT:
                    itemName = GetEquipmentName(itemId, true);
                    break;
                case ItemTypeEnum.FISH:
                    itemName = GetFishName(itemId, true);
                    break;
                case ItemTypeEnum.BOOSTER:
                    itemName = GetBoosterName((BoosterType)itemId);
                    break;
                case ItemTypeEnum.EQUIPMENT_SET:
                    itemName = GetEquipmentSetName((EnvironmentCategoryEnum)itemId);
                    break;
            }
            // Types not in the switch keep a null name and fall back to the type name and id, for
            // example a type named X with id 5 gives "X_5".
            return itemName ?? itemType + "_" + itemId;
        }

        public string GetCurrencyName(CurrencyType currencyType)
        {
            // Enum members go into keys by name, so renaming a member changes the key it looks up.
            return L10N.GetTextId("CurrencyType_" + currencyType);
        }

        public string GetEquipmentName(int equipmentId, bool isUnlocked)
        {
            // Equipment id 7 resolves "EQUIPMENT_NAME_7"; a locked item shows the shared
            // question-mark text.
            return isUnlocked ? L10N.GetTextId("EQUIPMENT_NAME_" + equipmentId) : L10N.GetTextId("Common_Questionmarks");
        }

        public string GetEquipmentDescription(EquipmentVO equipmentVO)
        {
            // Uses the definition id, so equipmentVO and its Definition must be set.
            return L10N.GetTextId("EQUIPMENT_DESCRIPTION_" + equipmentVO.Definition.Id);
        }

        public string GetFishName(int fishId, bool isUnlocked)
        {
            // Fish id 3 resolves "FISH_NAME_3" when unlocked.
            return isUnlocked ? L10N.GetTextId("FISH_NAME_" + fishId) : L10N.GetTextId("Common_Questionmarks");
        }

        public string GetBoosterName(BoosterType boosterType)
        {
            return L10N.GetTextId("BOOSTER_NAME_" + boosterType);
        }

        public string GetBoosterDescription(BoosterType boosterType)
        {
            return L10N.GetTextId("BOOSTER_DESC_" + boosterType);
        }

        public string GetEquipmentSetName(EnvironmentCategoryEnum categoryEnum)
        {
            return L10N.GetTextId("EQUIPMENT_SET_" + categoryEnum);
        }

        public string GetFishEnvironmentName(EnvironmentCategoryEnum categoryEnum)
        {
            return L10N.GetTextId("FishEnvironment_" + categoryEnum);
        }

        public string GetRarityName(RarityEnum rarity)
        {
            return L10N.GetTextId("RARITY_" + rarity);
        }

        public string GetPercentStringPlain(float factor)
        {
            // factor is a multiplier around 1: 1.25 gives "25" and 0.8 gives "-20", rounded to the
            // nearest whole percent.
            return Mathf.RoundToInt((factor - 1) * 100).ToString();
        }

        public string GetPercentString(float factor)
        {
            // Same value with a percent sign appended: 1.5 gives "50%".
            return Mathf.RoundToInt((factor - 1) * 100) + "%";
        }

        public string GetFishSizeString(float fishSize)
        {
            // The size is formatted with one decimal in the current culture before going into the
            // text, so 1.5 becomes "1.5" or "1,5".
            return L10N.GetTextId("Common_FishSize", L10N.FormatNumber(fishSize));
        }

        public string GetSpotQuestDescription(QuestVO questVO)
        {
            string retVal;
            // The key carries the enum member name, e.g. "QuestType_FISH_COUNT"; each case below
            // passes the arguments that key's text expects, in that order.
            string key = "QuestType_" + questVO.Definiton.QuestType;
            switch (questVO.Definiton.QuestType)
            {
                case QuestTypeEnum.FISH_COUNT:
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter);
                    break;

                case QuestTypeEnum.FISH_COUNT_RARITY:
                    // The rarity is passed as its localized name, not the enum member.
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter, GetRarityName(questVO.Definiton.ConditionRarity));
                    break;

                case QuestTypeEnum.FISH_COUNT_SIZE:
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter, questVO.Definiton.ConditionSize.ToString());
                    break;

                // The fish is fetched from the fish service only to learn whether its collection
                // card is unlocked, so the condition id must name a fish the service knows.
                case QuestTypeEnum.FISH_COUNT_ID:
                    // Use fish's name instead of fish id
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter, GetFishName(questVO.Definiton.ConditionId, fishService.GetFish(questVO.Definiton.ConditionId).CollectionCard.IsUnlocked));
                    break;

                // Here the fish name comes first and the size second, with no counter, so this
                // key's text numbers its placeholders differently from FISH_COUNT_ID.
                case QuestTypeEnum.FISH_COUNT_ID_SIZE:
                    // Use fish's name instead of fish id
                    retVal = L10N.GetTextId(key, GetFishName(questVO.Definiton.ConditionId, fishService.GetFish(questVO.Definiton.ConditionId).CollectionCard.IsUnlocked), questVO.Definiton.ConditionSize.ToString());
                    break;

                case QuestTypeEnum.ALL_FISH_IN_SPOT:
                    // No arguments are passed, so this text must not contain placeholders or the
                    // key itself is shown.
                    retVal = L10N.GetTextId(key);
                    break;

                case QuestTypeEnum.SC_COUNT:
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter);
                    break;

                case QuestTypeEnum.SHIP_SEND_COUNT:
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter);
                    break;

                case QuestTypeEnum.SHIP_CATCH_FISH:
                    retVal = L10N.GetTextId(key, questVO.Definiton.Counter);
                    break;

                default:
                    retVal = L10N.GetTextId(key);
                    break;
            }

            return retVal;
        }

        public string GetAchievementTitle(AchievementVO achievementVO)
        {
            // The key is the achievement id with a suffix, e.g. an id A gives "A_TITLE".
            return L10N.GetTextId(achievementVO.AchievementId + "_TITLE");
        }

        public string GetAchievementDescription(AchievementVO achievementVO)
        {
            // Only targets above 1 pass the count; for a target of 1 the description gets no
            // arguments and must hold no placeholder.
            if (achievementVO.CounterTarget > 1)
            {
                return L10N.GetTextId(achievementVO.AchievementId + "_DESC", achievementVO.CounterTarget);
            }
            return L10N.GetTextId(achievementVO.AchievementId + "_DESC");
        }
        
        public string GetTimedQuestDescription(TimedQuestItemVO timedQuestItemVO)
        {
            string retVal;
            // The key prefix is "TimedQuestType_" plus the member name; the types in the first
            // group all pass just the target count.
            string key = "TimedQuestType_" + timedQuestItemVO.TimedQuestType;
            switch (timedQuestItemVO.TimedQuestType)
            {
                case TimedQuestTypeEnum.FISH_COUNT:
                case TimedQuestTypeEnum.SC_COUNT:
                case TimedQuestTypeEnum.PERFECT_CAST:
                case TimedQuestTypeEnum.PERFECT_RUN:
                case TimedQuestTypeEnum.USE_BAIT:
                case TimedQuestTypeEnum.USE_BOOSTER:
                case TimedQuestTypeEnum.RESEARCH_FISH:
                case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
                case TimedQuestTypeEnum.SEND_SHIP:
                case TimedQuestTypeEnum.SHIP_CATCH_FISH:
                case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
                case TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE:
                case TimedQuestTypeEnum.COMPLETE_DAILY_QUEST:
                case TimedQuestTypeEnum.CATCH_BOSSFISH:
                case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST:
                case TimedQuestTypeEnum.CATCH_RECORD:
                case TimedQuestTypeEnum.COLLECT_XP:
                    retVal = L10N.GetTextId(key, timedQuestItemVO.CounterTarget);
                    break;

                case TimedQuestTypeEnum.FISH_COUNT_RARITY:
                    // CounterSpecificId changes meaning per type: a rarity value here, a size
                    // category below, a fish id after that.
                    retVal = L10N.GetTextId(key, timedQuestItemVO.CounterTarget, GetRarityName((RarityEnum)timedQuestItemVO.CounterSpecificId));
                    break;

                case TimedQuestTypeEnum.FISH_COUNT_SIZE:
                    // The size category is shown by its enum member name, not a localized text.
                    retVal = L10N.GetTextId(key, timedQuestItemVO.CounterTarget, ((FishSizeCategoryEnum)timedQuestItemVO.CounterSpecificId).ToString());
                    break;

                case TimedQuestTypeEnum.FISH_COUNT_ID:
                    // Goes through GetItemName without showLockedItems, so a fish not yet unlocked
                    // is named with question marks.
                    retVal = L10N.GetTextId(key, timedQuestItemVO.CounterTarget, GetItemName(fishService.GetFish(timedQuestItemVO.CounterSpecificId)));
                    break;

                default:
                    retVal = L10N.GetTextId(key);
                    break;
            }

            return retVal;
        }

        public string GetEquipmentAmountString(EquipmentVO equipmentVO, bool shortText)
        {
            // Unlimited equipment shows the short or long unlimited text; otherwise the amount is
            // formatted with L10N.FormatNumber and put into the amount text.
            return equipmentVO.Definition.IsUnlimited ? (shortText ? L10N.GetTextId("Common_Unlimited_Short") : L10N.GetTextId("Common_Unlimited")) : L10N.GetTextId("Common_Amount", L10N.FormatNumber(equipmentVO.Amount));
        }
        
        public string GetSpotName(int spotId)
        {
            return L10N.GetTextId("SPOT_NAME_" + spotId);
        }
        
        public string GetProductName(string productId)
        {
            // The product id itself is the key prefix, so a product id P resolves "P_Name".
            return L10N.GetTextId(productId + "_Name");
        }
        
        public string GetEquipmentStatDescription(EquipmentStatEnum statEnum)
        {
            return L10N.GetTextId("EquipmentStatDescription_" + statEnum);
        }
        
        public string GetEquipmentStatLongText(EquipmentStatEnum statEnum, float value)
        {
            string key = "EquipmentStatLongText_" + statEnum;
            switch (statEnum)
            {
                case EquipmentStatEnum.MinRarityGuaranty:
                    // The float is truncated to a RarityEnum member and passed as the enum itself,
                    // so the text formats its member name; the short text instead uses the
                    // localized rarity name.
                    return L10N.GetTextId(key, (RarityEnum) value);
                case EquipmentStatEnum.CatchOfTheDayGuaranty:
                case EquipmentStatEnum.BossFishGuaranty:
                    // These guaranty stats show a fixed text with no value.
                    return  L10N.GetTextId(key);
                default:
                    // Other stats pass the value with the decimal dropped when whole: 5.0 gives
                    // "5", 5.5 gives "5.5".
                    return L10N.GetTextId(key, L10N.FormatNumber(value, true));
            }
        }
        
        public string GetEquipmentStatShortText(EquipmentStatEnum statEnum, float value)
        {
            switch (statEnum)
            {
                case EquipmentStatEnum.Attack:
                case EquipmentStatEnum.Strength:
                case EquipmentStatEnum.Speed:
                    // Attack, Strength and Speed show the bare number; crit stats go into a
                    // percent text and the distribution bonuses into a plus-percent text.
                    return L10N.FormatNumber(value, true);
                case EquipmentStatEnum.CritChance:
                case EquipmentStatEnum.CritPower:
                    return L10N.GetTextId("Common_PercentValue", L10N.FormatNumber(value, true));
                case EquipmentStatEnum.FishRarityDistributionBonus:
                case EquipmentStatEnum.FishSizeDistributionBonus:
                case EquipmentStatEnum.FishTileDistributionBonus:
                    return L10N.GetTextId("Common_PlusPercentValue", L10N.FormatNumber(value, true));
                
                case EquipmentStatEnum.MinRarityGuaranty:
                    return GetRarityName((RarityEnum) value);
                
                case EquipmentStatEnum.CatchOfTheDayGuaranty:
                case EquipmentStatEnum.BossFishGuaranty:
                    // Uses the short-text key for the guaranty stats; the value is ignored.
                    return L10N.GetTextId("EquipmentStatShortText_" + statEnum);
                
                default :
                    return L10N.FormatNumber(value, true);
            }
        }
        
        public string GetEquipmentStatChangeShortText(EquipmentStatEnum statEnum, float value)
        {
            switch (statEnum)
            {
                case EquipmentStatEnum.Attack:
                case EquipmentStatEnum.Strength:
                case EquipmentStatEnum.Speed:
                    // Unlike the short text, flat stats get a plus sign via Common_PlusValue and
                    // the crit stats join the plus-percent group.
                    return L10N.GetTextId("Common_PlusValue", L10N.FormatNumber(value, true));
                case EquipmentStatEnum.CritChance:
                case EquipmentStatEnum.CritPower:
                case EquipmentStatEnum.FishRarityDistributionBonus:
                case EquipmentStatEnum.FishSizeDistributionBonus:
                case EquipmentStatEnum.FishTileDistributionBonus:
                    return L10N.GetTextId("Common_PlusPercentValue", L10N.FormatNumber(value, true));
                
                case EquipmentStatEnum.MinRarityGuaranty:
                    return GetRarityName((RarityEnum) value);
                
                case EquipmentStatEnum.CatchOfTheDayGuaranty:
                case EquipmentStatEnum.BossFishGuaranty:
                    return  L10N.GetTextId("EquipmentStatShortText_" + statEnum);
                
                default :
                    return L10N.FormatNumber(value, true);
            }
        }
        
        public string GetEquipmentTypeName(EquipmentTypeEnum equipmentTypeEnum)
        {
            return L10N.GetTextId("EQUIPMENTTYPE_" + equipmentTypeEnum);
        }
        
        public string GetLeaderboardName(LeaderboardId leaderboardId)
        {
            return L10N.GetTextId("Leaderboard_" + leaderboardId);
        }
        
        // Fishground
        #region

        public string GetFishgrondStateString(FishgroundStateEnum fishgroundStateEnum)
        {
            // Resolves "FishgroundState_" plus the state's member name.
            return L10N.GetTextId("FishgroundState_" + fishgroundStateEnum);
        }

        #endregion

        #endregion
    }
}
