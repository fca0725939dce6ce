/*
 * Registers the three Google Play services as singletons, each also exposed as IInitializable, and
 * routes ConnectToGooglePlaySignal to ConnectToGooglePlayHandler.Execute.
 */
using Zenject;

namespace Briletec
{
	public class GooglePlayInstaller : Installer<GooglePlayInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<GooglePlayService>().AsSingle();
			// With AsSingle, Zenject shares one GooglePlayService instance between both bindings,
			// so Initialize runs on the injected service.
			Container.Bind<IInitializable>().To<GooglePlayService>().AsSingle();

			Container.Bind<GooglePlayLeaderboardService>().AsSingle();
			Container.Bind<IInitializable>().To<GooglePlayLeaderboardService>().AsSingle();

			Container.Bind<GooglePlayAchievementService>().AsSingle();
			Container.Bind<IInitializable>().To<GooglePlayAchievementService>().AsSingle();

			Container.DeclareSignal<ConnectToGooglePlaySignal>();
			Container.BindSignal<ConnectToGooglePlaySignal>().To<ConnectToGooglePlayHandler>(x => x.Execute).AsSingle();
		}
	}
}
