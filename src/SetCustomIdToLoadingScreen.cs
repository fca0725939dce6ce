/*
 * Startup step that shows the current custom ID on the loading screen, which it finds by the
 * "LoadingScreen" tag. It does nothing when there is no tagged object or the object has no
 * LoadingScreen component.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class SetCustomIdToLoadingScreen : AStep
    {
        [Inject] private CustomIdService customIdService;

        protected override void Execute()
        {
            var loadingScreenObject = GameObject.FindGameObjectWithTag("LoadingScreen");
            if (loadingScreenObject != null)
            {
                var loadingScreen = loadingScreenObject.GetComponent<LoadingScreen>();
                if (loadingScreen != null)
                {
                    // CustomId is null unless SaveCustomId ran before this step, as it does in
                    // LoadCustomIdStep.
                    loadingScreen.SetCustomId(customIdService.CustomId);
                }
            }
        }
    }
}
