using UnityEngine;
using PlayFab;

namespace Briletec {
    public class SavegameConstants {

        private const string SAVEGAME_NAME = "mainstate";

        public static string GetLegacySavegameName() {
            return SAVEGAME_NAME;
        }
        
        public static string GetTitleSavegameName() {
            //Remote SaveGame has title Id: Save for each title seperately
            return SAVEGAME_NAME + "_" + PlayFabSettings.TitleId;
        }
    }
}
