/*
 * Binds the PlayFab services as singletons and sets the static PlayFab SDK settings while bindings
 * install. Only PlayFabLeaderboardService is also registered as IInitializable.
 */
using Zenject;

namespace Briletec
{
	public class PlayfabInstaller : Installer<PlayfabInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<CustomIdService>().AsSingle();
			
			PlayFab.PlayFabSettings.TitleId = "YOUR_TITLE_ID";
			PlayFab.PlayFabSettings.RequestType = PlayFab.WebRequestType.UnityWww;
			PlayFab.PlayFabSettings.CompressApiData = false;

			Container.Bind<PlayFabService>().AsSingle();
			Container.Bind<TitleDataService>().AsSingle();

			Container.Bind<PlayFabLeaderboardService>().AsSingle();
			Container.Bind<IInitializable>().To<PlayFabLeaderboardService>().AsSingle();
		}
	}
}
