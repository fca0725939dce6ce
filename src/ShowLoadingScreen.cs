using UnityEngine;
using Zenject;

namespace Briletec {

	// This script makes sure the loading screen is shown on start
	public class ShowLoadingScreen : MonoBehaviour
    {
		void Awake() {
			// Show the loading screen
		    var loadingScreen = GetComponentInChildren<LoadingScreen> (true); 
			loadingScreen.gameObject.SetActive(true);
		}
	}
}
