/*
 * Shows "v", the app version and an optional custom id in VersionText. The text is refreshed on
 * Awake and again whenever the id is set.
 */
using TMPro;
using UnityEngine;


namespace Briletec {
    public class LoadingScreen : MonoBehaviour
    {
		public TextMeshProUGUI VersionText;

		private string customId;


		void Awake() {
			RefreshText ();
		}

		private void RefreshText() {
			VersionText.text = "v"+ Application.version + " " + customId; 
		}

		public void  SetCustomId(string id) {
			customId = id;
			RefreshText ();
		}
	}
}
