/*
 * Startup step that reuses the stored custom ID or makes a new GUID, then saves it so that
 * CustomId is set.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class LoadCustomIdStep : AStep
    {
        [InjectAttribute] private CustomIdService customIdService;

        protected override void Execute()
        {
            var id = customIdService.LoadCustomId();

            if (string.IsNullOrEmpty(id))
            {
                id = customIdService.GenerateCustomId();
            }

            // Saving an ID that was loaded from the legacy key copies it onto the title-specific
            // key.
            customIdService.SaveCustomId(id);
        }
    }
}
