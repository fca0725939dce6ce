/*
 * Base for every UI view and layer controller. It receives services, UI signals and UIModel by
 * injection and offers virtual EnableView and DisableView hooks. Controllers push enabling down
 * through EnableChildViews, while disabling follows Unity's OnDisable and OnDestroy, both skipped
 * while the application is quitting. Controllers find views by comparing ViewName with enum names,
 * so a subclass's viewName must match that name.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class UIView : MonoBehaviour
    {
        /// <summary>
        /// Null unless a subclass assigns it.
        /// </summary>
        protected string viewName;
        public string ViewName => viewName;

        [Inject] protected ApplicationService applicationService;
        [Inject] protected PrefabFactory prefabFactory;
        [Inject] protected ObjectPool objectPool;
        [Inject] protected IconFactory iconFactory;
        [Inject] protected StringFactory stringFactory;

        [Inject] protected OpenScreenSignal openScreenSignal;
        [Inject] protected OpenPopupSignal openPopupSignal;

        [Inject] protected CloseAllPopupsSignal closeAllPopupsSignal;
        [Inject] protected OpenPanelSignal openPanelSignal;
        [Inject] protected OpenPanelsSignal openPanelsSignal;
        [Inject] protected CloseAllPanelSignal closeAllPanelSignal;

        [Inject] protected OpenOverlaySignal openOverlaySignal;
        [Inject] protected CloseOverlaySignal closeOverlaySignal;
        [Inject] protected CloseAllOverlaysSignal closeAllOverlaysSignal;

        [Inject] protected UIModel uiModel;

        [Inject] protected SoundService soundService;
        [Inject] protected CoroutineRunner coroutineRunner;
        
        [Inject] private UpdateEverySecondSignal updateEverySecondSignal;

        /// <summary>
        /// Defers the action through the shared CoroutineRunner; PopupView.Close uses this.
        /// </summary>
        protected void InvokeNextFrame(System.Action action)
        {
            coroutineRunner.InvokeNextFrame(action);
        }

        /// <summary>
        /// Pair with StopUpdateEverySecond; OnUpdateEverySecond then runs on each signal.
        /// </summary>
        protected void StartUpdateEverySecond()
        {
            updateEverySecondSignal.Listen(OnUpdateEverySecond);
        }

        protected void StopUpdateEverySecond()
        {
            updateEverySecondSignal.Unlisten(OnUpdateEverySecond);
        }

        /// <summary>
        /// Empty by default; override it to act on each tick.
        /// </summary>
        protected virtual void OnUpdateEverySecond()
        {
            
        }
        
        public virtual void EnableView()
        {
        }

        protected virtual void DisableView()
        {
            
        }

        public void EnableChildViews()
        {
            // Unity returns inactive descendants at every depth as well as this object's own
            // component, hence the check below.
            var childrenViews = GetComponentsInChildren<UIView>(true);
            foreach (var uiView in childrenViews)
            {
                if (uiView != this)
                {
                    uiView.EnableView();
                }
            }
        }

        protected void DisableChildViews()
        {
            if (!applicationService.IsApplicationQuitting)
            {
                var childrenViews = GetComponentsInChildren<UIView>(true);
                foreach (var uiView in childrenViews)
                {
                    if (uiView != this)
                    {
                        uiView.DisableView();
                    }
                }
            }
        }

        /// <summary>
        /// This view's own hook runs before its descendants' hooks.
        /// </summary>
        private void OnDisable()
        {
            if (!applicationService.IsApplicationQuitting)
            {
                DisableView();
                DisableChildViews();
            }
        }

        /// <summary>
        /// Only this view's own hook runs; descendants are not touched.
        /// </summary>
        private void OnDestroy()
        {
            if (!applicationService.IsApplicationQuitting)
            {
                DisableView();
            }
        }
    }
}
