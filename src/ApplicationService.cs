using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Owns the app session: the session clock, frame rate, quit and reload, and turns Unity's
    /// pause and back-key events into signals.
    /// </summary>
    public class ApplicationService : MonoBehaviour
    {
        [Inject] private ApplicationPauseStatusChangedSignal applicationPauseStatusChangedSignal;
        [Inject] private PhoneBackButtonPressedSignal phoneBackButtonPressedSignal;

        private float sessionStartTime;

        public bool IsApplicationQuitting { get; private set; }

        /// <summary>
        /// Callers clear it before they leave the app on purpose (share, store page, ads, Google
        /// Play UI), so that pause is not tracked as an exit. It is set again on resume.
        /// </summary>
        public bool NextPauseIsExit { get; set; } = true;

        public void StartSession()
        {
            sessionStartTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Whole seconds since the session clock was last started.
        /// </summary>
        public int GetCurrentSessionTime()
        {
            return Mathf.FloorToInt(Time.realtimeSinceStartup - sessionStartTime);
        }

        public void SetFrameRate(int frameRate)
        {
            Application.targetFrameRate = frameRate;
        }

        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// The game has one scene; loading it again restarts the game from the loading screen.
        /// </summary>
        public void ReloadApplication()
        {
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// InitLocaStep reads the stored language on the next start.
        /// </summary>
        public void ChangeLanguageAndRestart(string language)
        {
            PlayerPrefs.SetString(L10N.PP_LANGUAGE, language);
            PlayerPrefs.Save();
            ReloadApplication();
        }

        private void Update()
        {
            // The Android back key arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                phoneBackButtonPressedSignal.Fire();
            }
        }

        /// <summary>
        /// The session time is banked by PlayerService on pause, so the clock restarts on both
        /// sides: neither that time nor the time in the background is counted again.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            int sessionTime = isPause ? GetCurrentSessionTime() : 0;
            StartSession();
            applicationPauseStatusChangedSignal.Fire(new ApplicationPauseStatusChangedSignal.Parameter(isPause, NextPauseIsExit, sessionTime));
            if (!isPause)
            {
                NextPauseIsExit = true;
            }
        }

        private void OnApplicationQuit()
        {
            IsApplicationQuitting = true;
        }
    }
}
