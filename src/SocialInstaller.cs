/*
 * Binds SocialService as one shared instance, and ShareView as a component created from the
 * ShareViewPrefab resource.
 */
using Zenject;

namespace Briletec
{
	public class SocialInstaller : Installer<SocialInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<SocialService>().AsSingle();
			Container.Bind<ShareView>().FromComponentInNewPrefabResource("ShareViewPrefab").AsSingle();
		}
	}
}
