/*
 * Holds the string ID of each sound as a static field whose value equals its own field name, plus
 * helpers that build IDs from enums. InitSoundStep registers clips under these strings, and
 * callers such as DefaultButton play them through SoundService. An ID built by a helper only finds
 * a clip when it equals one of these fields, so the enum names must be spelled exactly like the
 * field suffixes.
 */
using System;

namespace Briletec
{
    public class SoundId
    {
        // ui
        public static readonly string UI_Generic = "UI_Generic";
        public static readonly string UI_Locked = "UI_Locked";
        public static readonly string UI_Purchase = "UI_Purchase";

        public static readonly string GP_ItemUpgrade = "GP_ItemUpgrade";
        public static readonly string GP_ItemResearch = "GP_ItemResearch";
        public static readonly string GP_LineCastLoop = "GP_LineCastLoop";
        /// <summary>
        /// GetMoveSound builds these three names from a number, so they must stay numbered 01 to
        /// 03.
        /// </summary>
        public static readonly string GP_Move_01 = "GP_Move_01";
        public static readonly string GP_Move_02 = "GP_Move_02";
        public static readonly string GP_Move_03 = "GP_Move_03";
        public static readonly string GP_LineCast_Poor = "GP_LineCast_Poor";
        public static readonly string GP_LineCast_Mediocre = "GP_LineCast_Mediocre";
        public static readonly string GP_LineCast_Good = "GP_LineCast_Good";
        public static readonly string GP_SoftCurrency = "GP_SoftCurrency";
        public static readonly string GP_HardCurrency = "GP_HardCurrency";
        /// <summary>
        /// These suffixes must equal the RarityEnum member names, because the rarity helpers below
        /// append the enum name directly.
        /// </summary>
        public static readonly string GP_FindFish_COMMON = "GP_FindFish_COMMON";
        public static readonly string GP_FindFish_RARE = "GP_FindFish_RARE";
        public static readonly string GP_FindFish_EPIC = "GP_FindFish_EPIC";
        public static readonly string GP_FindFish_LEGENDARY = "GP_FindFish_LEGENDARY";
        public static readonly string GP_FindFish_SUPREME = "GP_FindFish_SUPREME";
        public static readonly string GP_RarityShort_COMMON = "GP_RarityShort_COMMON";
        public static readonly string GP_RarityShort_RARE = "GP_RarityShort_RARE";
        public static readonly string GP_RarityShort_EPIC = "GP_RarityShort_EPIC";
        public static readonly string GP_RarityShort_LEGENDARY = "GP_RarityShort_LEGENDARY";
        public static readonly string GP_RarityShort_SUPREME = "GP_RarityShort_SUPREME";
        public static readonly string GP_RarityLong_COMMON = "GP_RarityLong_COMMON";
        public static readonly string GP_RarityLong_RARE = "GP_RarityLong_RARE";
        public static readonly string GP_RarityLong_EPIC = "GP_RarityLong_EPIC";
        public static readonly string GP_RarityLong_LEGENDARY = "GP_RarityLong_LEGENDARY";
        public static readonly string GP_RarityLong_SUPREME = "GP_RarityLong_SUPREME";
        public static readonly string GP_FindBadElement = "GP_FindBadElement";
        public static readonly string GP_BoosterDynamite = "GP_BoosterDynamite";
        public static readonly string GP_BoosterSonar = "GP_BoosterSonar";
        public static readonly string GP_BoosterSlowMo = "GP_BoosterSlowMo";
        public static readonly string GP_BoosterSuperPull = "GP_BoosterSuperPull";
        public static readonly string GP_DialSpin = "GP_DialSpin";
        public static readonly string GP_DialClick_Miss = "GP_DialClick_Miss";
        public static readonly string GP_DialClick_Mediocre = "GP_DialClick_Mediocre";
        public static readonly string GP_DialClick_Good = "GP_DialClick_Good";
        public static readonly string GP_DialClick_Critical = "GP_DialClick_Critical";
        public static readonly string GP_CatchSuccess = "GP_CatchSuccess";
        public static readonly string GP_CatchFail = "GP_CatchFail";
        public static readonly string GP_ShipSound = "GP_ShipSound";
        public static readonly string GP_FishgroundClick = "GP_FishgroundClick";
        public static readonly string GP_Win = "GP_Win";
        public static readonly string GP_Lose = "GP_Lose";

        public static readonly string AM_WorldMap = "AM_WorldMap";
        public static readonly string AM_Gameplay = "AM_Gameplay";

        /// <summary>
        /// The environment suffixes on these fields must match the EnvironmentCategoryEnum names
        /// used by GetEnvironmentMusid.
        /// </summary>
        public static readonly string MU_WorldMap = "MU_WorldMap";
        public static readonly string MU_Gameplay_CatchMode = "MU_Gameplay_CatchMode";
        public static readonly string MU_Gameplay_TROPICAL = "MU_Gameplay_TROPICAL";
        public static readonly string MU_Gameplay_FOREST = "MU_Gameplay_FOREST";
        public static readonly string MU_Gameplay_ARCTIC = "MU_Gameplay_ARCTIC";

        /// <summary>
        /// Random.Next(1, 4) returns 1, 2 or 3 because its upper bound is exclusive, giving
        /// "GP_Move_01" to "GP_Move_03".
        /// </summary>
        public static string GetMoveSound()
        {
            System.Random rand = new System.Random();
            int id = rand.Next(1, 4);

            return "GP_Move_0" + id;
        }

        /// <summary>
        /// Converting an enum to a string gives the member name, so a member named RARE yields
        /// "GP_FindFish_RARE"; a value with no named member turns into a number and matches no
        /// registered clip.
        /// </summary>
        public static string GetFindFishSfx(RarityEnum rarityEnum)
        {
            return "GP_FindFish_" + rarityEnum;
        }
        /// <summary>
        /// Same rule as above: a member named EPIC yields "GP_RarityShort_EPIC".
        /// </summary>
        public static string GetRarityShortSfx(RarityEnum rarityEnum)
        {
            return "GP_RarityShort_" + rarityEnum;
        }
        /// <summary>
        /// A member named SUPREME yields "GP_RarityLong_SUPREME", which InitSoundStep loads.
        /// </summary>
        public static string GetRarityLongSfx(RarityEnum rarityEnum)
        {
            return "GP_RarityLong_" + rarityEnum;
        }

        public static string GetItemSfx(ItemTypeEnum itemType, Int32 ItemId, RarityEnum rarity)
        {
            return String.Empty;
        }

        /// <summary>
        /// Example: a member named ARCTIC gives "MU_Gameplay_ARCTIC", which InitSoundStep loads;
        /// MU_Gameplay_CatchMode can be reached only through its field, not through this helper.
        /// </summary>
        public static string GetEnvironmentMusid(EnvironmentCategoryEnum environmentCategoryEnum)
        {
            return "MU_Gameplay_" + environmentCategoryEnum;
        }
    }
}
