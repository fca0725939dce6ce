/*
 * Lists app loading stages with implicit values 0 to 11, so numeric comparison of two steps
 * follows the listed order.
 */
namespace Briletec {
	public enum AppLoadingStep {
		Start,
		PlayerDataAuthProviderComplete,
		PlayerDataPlayFabComplete,
		PlayerDataComplete,
		AssetLoadingAssetBundleComplete,
		AssetLoadingSoundComplete,
		AssetLoadingLocaComplete,
		AssetLoadingBalancingComplete,
		AssetLoadingComplete,
		InitGame,
		InitGameProductsComplete,
		Complete,
	}
}
