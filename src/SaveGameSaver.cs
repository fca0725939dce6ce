/*
 * Two savers share a deduplicated list of dirty persistent-object names and write the active save
 * game on a timer. LocalSaveGameSaver serializes the whole save game to a local file.
 * PlayFabSaveGameSaver uploads only the queued persistent objects as PlayFab user data. Callers
 * mark names with SetPersistentObjectDirty, and each saver's Tick, called every frame through
 * Zenject's ITickable, decides when to write. StartSaver and StopSaver hand any pending names to
 * the saver before switching ticking on or off, and nothing is written while ActiveSaveGame is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;

namespace Briletec {
    public abstract class ASaveGameSaver {
        [Inject] protected SaveGameModel saveGameModel;

        protected bool isRunning;

        /// <summary>
        /// Names of persistent objects changed since the last hand-off; SetPersistentObjectDirty
        /// keeps them free of duplicates.
        /// </summary>
        protected List<string> dirtyPersistentObjects = new List<string>();

        public void SetPersistentObjectDirty(string name) {
            if (dirtyPersistentObjects.Contains(name) == false) {
                dirtyPersistentObjects.Add(name);
            }
        }
    }

    public class LocalSaveGameSaver: ASaveGameSaver, ITickable, IInitializable, ISaveGameSaver {
        [Inject] SaveFileService saveFileService;
        [Inject] ApplicationPauseStatusChangedSignal applicationPauseStatusChangedSignal;

        private const int SaveInterval = 10; //seconds

        /// <summary>
        /// Earliest time the next timed save may run. It starts at DateTime.MinValue, so the first
        /// Tick that finds dirty names saves at once.
        /// </summary>
        private DateTime nextSave;

        public void Initialize() {
            applicationPauseStatusChangedSignal.Listen (OnApplicationPauseStatusChanged);
        }

        private void OnApplicationPauseStatusChanged(ApplicationPauseStatusChangedSignal.Parameter parameter) {
            // Pause saves happen only while the saver is running.
            if (!isRunning)  {
                return;
            }

            // Saving on pause keeps the local file current in case the app is closed while paused.
            if (parameter.IsPause) {
                if (dirtyPersistentObjects.Count > 0) {
                    SaveNow ();
                }
            }
        }
        
        public void StartSaver() {
            if (dirtyPersistentObjects.Count > 0) {
                SaveNow ();
            }

            isRunning = true;
        }

        public void StopSaver() {
            if (dirtyPersistentObjects.Count > 0) {
                SaveNow ();
            }

            isRunning = false;
        }

        /// <summary>
        /// With instant set, the file is written now and the interval restarts. Otherwise the first
        /// Tick after nextSave writes it. Because the whole save game is written, the dirty name
        /// serves only as a flag.
        /// </summary>
        public void SaveAll(bool instant) {
            if (instant) {
                SaveNow();
            } else {
                //Just set any object as dirty to force a save in Tick (to be consistent), but use local file save
                SetPersistentObjectDirty ("savelater");
            }
        }

        public void Tick() {
            if (!isRunning)  {
                return;
            }
    
            if (dirtyPersistentObjects.Count > 0 && DateTime.Now > nextSave) {
                SaveNow ();
            }
        }

        private void SaveNow() {
            // Returns before the dirty list is cleared, so the names stay pending and a later Tick
            // tries again.
            if (saveGameModel.ActiveSaveGame == null)
                return;
            
            //Local file save (only solution for offline play)
            saveFileService.SaveGame<BriletecSaveGame>(saveGameModel.ActiveSaveGame, SavegameConstants.GetTitleSavegameName());
            dirtyPersistentObjects.Clear();

            // The next timed save runs at least 10 seconds later; changes made in between are
            // collected into that one write.
            nextSave = DateTime.Now.AddSeconds (SaveInterval);
        }
    }

    public class PlayFabSaveGameSaver : ASaveGameSaver, ITickable, ISaveGameSaver {
        [Inject] PlayFabService playFabService;

        private const int TickDelay = 4; //There is no need for save to happen every 60 seconds. This allows multiple updates in one Playfab Update to combine 
        private const int SaveInterval = 3; //seconds

        private DateTime nextSave;
        /// <summary>
        /// Ticks counted since the last upload; an upload waits until this reaches TickDelay.
        /// </summary>
        private int tickCounter;

        /// <summary>
        /// Names waiting for upload, in arrival order and without duplicates, fed from the dirty
        /// list.
        /// </summary>
        private readonly Queue <string> modelsToSave = new Queue<string>();

        public void StartSaver() {
            EnqueAllDirtyModels ();

            isRunning = true;

            //Force save at least 1 time before save delay kicks in (one session is always written for statistics)
            nextSave = DateTime.MinValue;
            // With tickCounter at TickDelay and nextSave in the past, the first Tick that finds
            // queued names uploads immediately.
            tickCounter = TickDelay;
        }

        public void StopSaver() {
            EnqueAllDirtyModels ();

            // Names already queued are still uploaded by Tick after stopping, because the upload
            // path does not check isRunning.
            isRunning = false;
        }

        public void SaveAll(bool instant) {
            // Replaces the dirty list with every persistent-object name. The instant flag has no
            // effect here: the upload still waits for Tick.
            dirtyPersistentObjects = saveGameModel.ActiveSaveGame.GetAllPersistentObjectNames();
            EnqueAllDirtyModels ();
        }

        public void Tick() {
            //There is no need for save to happen every 60 seconds. This allows multiple updates in one Playfab Update to combine 
            if (isRunning) {
                EnqueAllDirtyModels ();
            }

            if (modelsToSave.Count > 0 && DateTime.Now > nextSave) {
                // After an upload the counter is 0. Once nextSave has passed, Tick returns four
                // more times (counter 1 to 4), and the fifth qualifying Tick uploads. The counter
                // only advances on ticks with queued names.
                if (tickCounter < TickDelay) {
                    ++tickCounter;
                    return;
                }

                nextSave = DateTime.Now.AddSeconds (SaveInterval);
                tickCounter = 0;

                SaveToPlayfab ();
            }
        }

        private void EnqueAllDirtyModels() {
            if (dirtyPersistentObjects.Count > 0) {
                // Skipping names that are already queued keeps each key in the queue once.
                dirtyPersistentObjects.ForEach(o => {
                    if (modelsToSave.Contains(o) == false) {
                        modelsToSave.Enqueue(o);
                    }
                });
                dirtyPersistentObjects.Clear();
            }
        }

        private void SaveToPlayfab() {
            if (!playFabService.IsLoggedIn)
                return;

            if (saveGameModel.ActiveSaveGame == null)
                return;

            Dictionary<string, string> unprotectedSaveData = new Dictionary<string, string>();
            Dictionary<string, string> publicSaveData = new Dictionary<string, string>();

            const int MaxUpdates = 10; //Playfab assumes only 1 update per key everytime. Having more updates for one key will lead to unpredictable behavior. Only the first update will be used

            // i counts only objects that were found, so unknown names are dequeued and dropped
            // without using a slot. The loop needs a non-empty queue, which Tick checks before
            // calling.
            int i = 0;
            // For example, after SaveAll queues 16 names, this upload takes the first 10 that are
            // found and the other 6 wait for the next upload.
            while (i < MaxUpdates) {
                string item = modelsToSave.Dequeue();

                var po = saveGameModel.ActiveSaveGame.GetPersistentObject(item);

                if (po != null) {
                    ++i;

                    string value = JsonConvert.SerializeObject(po);
                    
                    // IsPublic decides whether the key is written with Public or Private
                    // permission; each group goes out in its own UpdateUserData call.
                    if (po.IsPublic) {
                        publicSaveData[item] = value;
                    } else {
                        unprotectedSaveData[item] = value;
                    }
                }
                
                if (modelsToSave.Count == 0) {
                    break;
                }
            }

            // The call is skipped for an empty group, for example when every dequeued name
            // resolved to null.
            if (unprotectedSaveData.Count > 0) {
                playFabService.UpdateUserData(unprotectedSaveData, UserDataPermission.Private);
            }

            if (publicSaveData.Count > 0) {
                playFabService.UpdateUserData(publicSaveData, UserDataPermission.Public);
            }
        }
    }
}
