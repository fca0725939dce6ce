/*
 * Startup step that rebuilds a save game from the PlayFab user data fetched at login and stores it
 * as SaveGameModel.InitialRemoteLocalSaveGame. Each user-data record is matched by key to a field
 * of BriletecSaveGame. Its JSON value is deserialized into that field's type and stored with
 * SetPersistentObject. When the player is not logged in or no user data was fetched, the remote
 * save is set to null, which the conflict step treats as not logged in.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using Briletec.Persistence;
using System;

namespace Briletec
{
    public class LoadRemoteSaveGameStep : AStep
    {
        [Inject] private SaveGameModel saveGameModel;
        [Inject] private PlayFabService playFabService;
        [Inject] private TrackingService trackingService;

        protected override void Execute()
        {
            Debug.Log("LoadRemoteSaveGameStep");
            if (playFabService.IsLoggedIn && playFabService.InitialUserData != null)
            {
                // The save is placed in the model before it is filled, so the model holds it even
                // when every record below is skipped.
                var remoteSavegame = new BriletecSaveGame(playFabService.PlayFabTitleId);
                saveGameModel.InitialRemoteLocalSaveGame = remoteSavegame;

                remoteSavegame.PlayFabId = playFabService.PlayFabId;
                // PlayFabId and the data version come from the login session, not from the user
                // data; the conflict step compares them with the local save.
                remoteSavegame.UserDataVersion = playFabService.UserDataVersion;

                foreach (KeyValuePair<string, UserDataRecord> data in playFabService.InitialUserData)
                {
                    var k = data.Key;
                    var v = data.Value;

                    if (v != null)
                    {
                        // Each user-data key must match a field name on BriletecSaveGame. An
                        // unknown key makes GetField return null, and that record is skipped.
                        var field = remoteSavegame.GetType().GetField(k);
                        if (field == null)
                        {
                            continue;
                        }
                        Type t = field.FieldType;

                        PersistentObject o = null;
                        try
                        {
                            // The cast yields null when the field's type is not a
                            // PersistentObject, so such records are dropped just like unparseable
                            // ones.
                            o = JsonConvert.DeserializeObject(v.Value, t) as PersistentObject;
                        }
                        catch (Exception e)
                        {
                            // A bad record is reported and skipped, and the remaining records
                            // still load.
                            trackingService.TrackException("ParseRemoteSavegame", e);
                        }
                        if (o != null)
                        {
                            remoteSavegame.SetPersistentObject(o);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("No remote save found");
                saveGameModel.InitialRemoteLocalSaveGame = null;
            }
        }
    }
}
