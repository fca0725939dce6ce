/*
 * Startup step that reads the local save into SaveGameModel.InitialLocalSaveGame, preferring the
 * title-specific save over the legacy one. A missing or unparseable save is replaced by a fresh
 * BriletecSaveGame for the current title, so the model never holds a null local save after this
 * step.
 */
using Zenject;
using UnityEngine;
using System;

namespace Briletec
{
    public class LoadLocalSaveGameStep : AStep
    {
        [Inject] private SaveFileService saveFileService;
        [Inject] private SaveGameModel saveGameModel;
        [Inject] private PlayFabService playFabService;

        protected override void Execute()
        {
            var titleSavegameName = SavegameConstants.GetTitleSavegameName();
            var legacyName = SavegameConstants.GetLegacySavegameName();

            string saveName = null;

            // The legacy save is checked only when no title save exists, so a title save wins when
            // both are present.
            if (saveFileService.DoesSaveGameExist(titleSavegameName))
            {
                saveName = titleSavegameName;
            }
            else if (saveFileService.DoesSaveGameExist(legacyName))
            {
                saveName = legacyName;
            }

            if (saveName != null)
            {
                Debug.Log("Local save found");
                try
                {
                    saveGameModel.InitialLocalSaveGame = saveFileService.LoadGame<BriletecSaveGame>(saveName);
                    Debug.Log("InitialLocalSaveGame PlayFabId: " + saveGameModel.InitialLocalSaveGame.PlayFabId + " UserDataVersion " + saveGameModel.InitialLocalSaveGame.UserDataVersion);
                }
                catch (Exception e)
                {
                    Debug.Log("Failed to parse local save " + e);
                    // Clearing the field here lets the check below replace a corrupt save with an
                    // empty one instead of stopping startup.
                    saveGameModel.InitialLocalSaveGame = null;
                }
            }

            if (saveGameModel.InitialLocalSaveGame == null)
            {
                Debug.Log("No local save found. Create empty");
                // The new save is built from the current PlayFab title ID alone; the conflict step
                // later fills an empty PlayFabId from the remote save.
                saveGameModel.InitialLocalSaveGame = new BriletecSaveGame(playFabService.PlayFabTitleId);
            }
        }
    }
}
