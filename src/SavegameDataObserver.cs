/*
 * Connects persistent models and PlayFab events to the active save game and to both savers. A
 * model registered with AddPersistentModel pushes its PO through PersistModel, which stores it in
 * ActiveSaveGame and marks its type name dirty in the local and PlayFab savers.
 * FillPersistentModel works the other way, loading a model from its slot or from defaults. PlayFab
 * version and display-name changes are copied into the save game and saved locally. Every path
 * does nothing while ActiveSaveGame is null.
 */
using Zenject;
using PlayFab;
using Briletec.Persistence;

namespace Briletec {
    public class SavegameDataObserver : IInitializable
    {

        [Inject] SaveGameModel saveGameModel;
        [Inject] PlayFabService playFabService;
        [Inject] PlayFabSaveGameSaver playFabSaveGameSaver;
        [Inject] LocalSaveGameSaver localSaveGameSaver;

        public void Initialize() {
            playFabService.UserDataVersionChanged += OnUserDataVersionChanged;
            playFabService.UpdateDisplayNameResult += OnUpdateDisplayNameResult;
        }

        private void OnUserDataVersionChanged(uint userDataVersion) {
            SaveDataVersionLocal(userDataVersion);
        }

        public void SaveDataVersionLocal(uint userDataVersion) {
            if (saveGameModel.ActiveSaveGame == null)
                return;
        
            if (saveGameModel.ActiveSaveGame.UserDataVersion != userDataVersion) {
                saveGameModel.ActiveSaveGame.UserDataVersion = userDataVersion;
                // A version change is saved at the local saver's next timed write, not
                // immediately.
                SaveAllLocal(false);
            }
        }

        private void OnUpdateDisplayNameResult(PlayFabErrorCode playFabErrorCode, string displayName) {
            if (playFabErrorCode == PlayFabErrorCode.Success) {
                SaveDisplayNameLocal(displayName);
            }
        }

        public void SaveDisplayNameLocal(string displayName) {
            if (saveGameModel.ActiveSaveGame == null)
                return;
        
            if (saveGameModel.ActiveSaveGame.DisplayName != displayName) {
                saveGameModel.ActiveSaveGame.DisplayName = displayName;
                // A display-name change is written to the local file at once.
                SaveAllLocal(true);
            }
        }

        public void Start() {
            localSaveGameSaver.StartSaver();
            playFabSaveGameSaver.StartSaver();
        }

        public void Stop() {
            localSaveGameSaver.StopSaver();
            playFabSaveGameSaver.StopSaver();
        }

        public void SaveAllLocal(bool instant) {
            localSaveGameSaver.SaveAll(instant);
        }

        public void SaveAllRemote() {
            playFabSaveGameSaver.SaveAll(true);
        }

        public void AddPersistentModel<T>(IPersistentModel<T> model) where T:PersistentObject {
            // Each call adds another handler; the savers still keep one dirty entry per name.
            model.PersistModelEvent += OnPersistModelEvent<T>;
        }

        private void OnPersistModelEvent<T>(T persistentObject) where T: PersistentObject {
            PersistModel<T>(persistentObject);
        }
        
        public void PersistModel<T> (T persistentObject) where T: PersistentObject {
            if (saveGameModel.ActiveSaveGame == null)
                return;

            saveGameModel.ActiveSaveGame.SetPersistentObject(persistentObject);
            // Uses the declared T, not the runtime type. The name must match a case in
            // BriletecSaveGame.GetPersistentObject, or the PlayFab upload drops it.
            string name = typeof(T).Name;

            localSaveGameSaver.SetPersistentObjectDirty(name);
            playFabSaveGameSaver.SetPersistentObjectDirty(name);
        }

        public void FillPersistentModel<T>(IPersistentModel<T> model) where T: PersistentObject {
            if (saveGameModel.ActiveSaveGame == null)
                return;

            T po = saveGameModel.ActiveSaveGame.GetPersistentObject<T>();

            if (po != null) {
                model.FillFromPO (po);
            } else {
                // An empty slot, for example in a fresh save game, makes the model build its
                // defaults.
                model.FillWithDefaults ();
            }
        }

    }
}
