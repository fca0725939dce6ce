/*
 * Binds TrackingService as a singleton and also registers it as IInitializable, so Zenject calls
 * its Initialize at startup.
 */
using Zenject;

namespace Briletec
{
	public class TrackingInstaller : Installer<TrackingInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<TrackingService>().AsSingle();
			Container.Bind<IInitializable>().To<TrackingService>().AsSingle();
		}
	}
}
