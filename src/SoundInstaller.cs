/*
 * Binds SoundService as one component created from the SoundServicePrefab resource and shared by
 * every injection.
 */
using Zenject;

namespace Briletec
{
	public class SoundInstaller : Installer<SoundInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<SoundService>().FromComponentInNewPrefabResource("SoundServicePrefab").AsSingle();
		}
	}
}
