/*
 * Registers PaymentService and UnityAdsService as single instances. Binding UnityAdsService to
 * IInitializable lets Zenject call its Initialize at startup.
 */
using Zenject;

namespace Briletec
{
	public class MonetisationInstaller : Installer<MonetisationInstaller> {
		public override void InstallBindings() {
			Container.Bind<PaymentService>().AsSingle();
			Container.Bind<IAdService>().To<UnityAdsService>().AsSingle();
			Container.Bind<IInitializable>().To<UnityAdsService>().AsSingle();
		}
	}
}
