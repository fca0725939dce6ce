/*
 * BriletecSaveGame is the serializable root of a player's progress: player identity fields plus
 * one persistent-object slot per service. The slots are reached by type name through three
 * lookups, GetPersistentObject, SetPersistentObject and GetAllPersistentObjectNames, which list
 * the same sixteen objects, so adding a slot means extending all three. SaveFileService writes and
 * reads any object as a JSON file under Unity's persistent data path, and replaces an existing
 * file only after the new one has been fully written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

using Briletec.Persistence;

namespace Briletec {

    /// <summary>
    /// SaveFileService serializes this whole object for the local file, while the PlayFab saver
    /// serializes the individual slot objects.
    /// </summary>
    [Serializable]
    public class BriletecSaveGame
    {
        public string PlayFabTitleId;
        public string PlayFabId;
        public string DisplayName;
        public uint UserDataVersion; //For versioning of data object (save game progress).
        
        public CurrencyServicePO CurrencyServicePO;
        public FishServicePO FishServicePO;
        public ShipServicePO ShipServicePO;
        public ActivityChestServicePO ActivityChestServicePO;
        public QuestServicePO QuestServicePO;
        public TimerServicePO TimerServicePO;
        public EquipmentServicePO EquipmentServicePO;
        public TimedQuestServicePO TimedQuestServicePO;

        public SpotServicePO SpotServicePO;
        public SpotServiceSecondPO SpotServiceSecondPO;

        public PlayerServicePO PlayerServicePO;
        public LessonServicePO LessonServicePO;
        public BoosterServicePO BoosterServicePO;
        public AchievementServicePO AchievementServicePO;
        public SpecialEventsServicePO SpecialEventsServicePO;
        public ShopServicePO ShopServicePO;

        public BriletecSaveGame(string playFabTitleId) {
            PlayFabTitleId = playFabTitleId;
        }

        /// <summary>
        /// Maps T to its class name, so only types whose name matches a case below resolve. Any
        /// other T, or an empty slot, gives null.
        /// </summary>
        public T GetPersistentObject<T> () where T : class {
            string typeName = typeof (T).Name;
            return GetPersistentObject (typeName) as T;
        }

        public PersistentObject GetPersistentObject(string name) {
            // Case labels are the class names of the slot types; PersistModel and the PlayFab
            // saver both look slots up by these names.
            switch(name) {
            case "CurrencyServicePO":
                return CurrencyServicePO;
            case "FishServicePO":
                return FishServicePO;
            case "ShipServicePO":
                return ShipServicePO;
            case "ActivityChestServicePO":
                return ActivityChestServicePO;
            case "QuestServicePO":
                return QuestServicePO;
            case "TimerServicePO":
                return TimerServicePO;
            case "EquipmentServicePO":
                return EquipmentServicePO;
            case "TimedQuestServicePO":
                return TimedQuestServicePO;
            case "SpotServicePO":
                return SpotServicePO;
            case "SpotServiceSecondPO":
                return SpotServiceSecondPO;
            case "PlayerServicePO":
                return PlayerServicePO;
            case "LessonServicePO":
                return LessonServicePO;
            case "BoosterServicePO":
                return BoosterServicePO;
            case "AchievementServicePO":
                return AchievementServicePO;
            case "SpecialEventsServicePO":
                return SpecialEventsServicePO;
            case "ShopServicePO":
                return ShopServicePO;
            default:
                return null;
            }
        }

        /// <summary>
        /// This order is the upload order after SaveAll. Since at most ten objects go per upload,
        /// the first ten present are sent first.
        /// </summary>
        public List<string> GetAllPersistentObjectNames() {

            // A new list is built on every call, so the PlayFab saver can adopt it as its dirty
            // list and then clear it.
            List<string> result = new List<string>() {
                "PlayerServicePO",
                "CurrencyServicePO",
                "FishServicePO",
                "SpotServicePO",
                "SpotServiceSecondPO",
                "ShipServicePO",
                "QuestServicePO",
                "TimerServicePO",
                "EquipmentServicePO",
                "LessonServicePO",
                "TimedQuestServicePO",
                "SpecialEventsServicePO",
                "BoosterServicePO",
                "ActivityChestServicePO",
                "AchievementServicePO",
                "ShopServicePO",
            };

            return result;
        }

        /// <summary>
        /// Chooses the slot by runtime type; an object of an unlisted type, or null, matches no
        /// branch and changes nothing.
        /// </summary>
        public void SetPersistentObject(PersistentObject po) {

            if (po is CurrencyServicePO) {
                CurrencyServicePO = (CurrencyServicePO)po;
            } else if (po is FishServicePO) {
                FishServicePO = (FishServicePO)po;
            } else if (po is ShipServicePO) {
                ShipServicePO = (ShipServicePO)po;
            } else if (po is ActivityChestServicePO) {
                ActivityChestServicePO = (ActivityChestServicePO)po;
            } else if (po is QuestServicePO) {
                QuestServicePO = (QuestServicePO)po;
            } else if (po is TimerServicePO) {
                TimerServicePO = (TimerServicePO)po;
            } else if (po is EquipmentServicePO) {
                EquipmentServicePO = (EquipmentServicePO)po;
            } else if (po is TimedQuestServicePO) {
                TimedQuestServicePO = (TimedQuestServicePO)po;
            } else if (po is SpotServicePO) {
                SpotServicePO = (SpotServicePO)po;
            } else if (po is SpotServiceSecondPO) {
                SpotServiceSecondPO = (SpotServiceSecondPO)po;
            } else if (po is PlayerServicePO) {
                PlayerServicePO = (PlayerServicePO)po;
            } else if (po is LessonServicePO) {
                LessonServicePO = (LessonServicePO)po;
            } else if (po is BoosterServicePO) {
                BoosterServicePO = (BoosterServicePO)po;
            } else if (po is AchievementServicePO) {
                AchievementServicePO = (AchievementServicePO)po;
            } else if (po is SpecialEventsServicePO) {
                SpecialEventsServicePO = (SpecialEventsServicePO)po;
            } else if (po is ShopServicePO) {
                ShopServicePO = (ShopServicePO)po;
            }
        }
    }

    public class SaveFileService
    {
        /// <summary>
        /// One serializer instance is reused for every save and load.
        /// </summary>
        JsonSerializer serializer = new JsonSerializer();

        public bool SaveGame<T>(T saveGame, string name)
        {
            string savePath = GetSavePath(name);

            string tempPath = savePath + ".tmp";

            // Data is written to a temporary file first and swapped in only after a successful
            // serialize, so a failed write leaves the existing save intact.
            using (FileStream fs = File.Open(tempPath, FileMode.Create))
            {
                try
                {
                    // Disposing the writer flushes the JSON into the temp file before the swap
                    // below.
                    using (StreamWriter sw = new StreamWriter(fs))
                        serializer.Serialize(sw, saveGame);
                }
                catch (Exception)
                {
                    // On a serialize failure the existing save file is left as it was, and the
                    // caller gets false.
                    return false;
                }
            }

            // File.Replace needs the destination to exist, so the first save moves the temp file
            // into place instead. Passing null skips a backup copy.
            if (File.Exists(savePath))
                File.Replace(tempPath, savePath, null);
            else
                File.Move(tempPath, savePath);

            return true;
        }

        public T LoadGame<T>(string name)
        {
            // A missing file gives default(T), which is null for class types.
            if (!DoesSaveGameExist(name))
                return default(T);

            string savePath = GetSavePath(name);

            using (FileStream fs = File.OpenRead(savePath))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    using (JsonTextReader tr = new JsonTextReader(sr))
                    {
                        // Errors from reading or parsing are not caught here and reach the caller.
                        return serializer.Deserialize<T>(tr);
                    }
                }
            }

        }

        public bool DeleteSaveGame(string name)
        {
            try
            {
                // Also returns true when no file existed, because File.Delete does not throw for a
                // missing file.
                File.Delete(GetSavePath(name));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool DoesSaveGameExist(string name)
        {
            return File.Exists(GetSavePath(name));
        }

        private string GetSavePath(string name)
        {
            // For name "mainstate_X" the file is Briletec_mainstate_X.sav in the persistent data
            // folder.
            return Path.Combine(Application.persistentDataPath, "Briletec_" + name + ".sav");
        }
    }

}
