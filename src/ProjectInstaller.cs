/*
 * Initializes the Fabric runtime, then binds AssetBundleService as a singleton in this installer's
 * container.
 */
using Zenject;
using Fabric.Runtime;
using Briletec.Definition;
using Fabric;

namespace Briletec
{
    public class ProjectInstaller : MonoInstaller<ProjectInstaller>
    {
        public override void InstallBindings()
        {
            Fabric.Runtime.Fabric.Initialize();

            Container.Bind<AssetBundleService>().AsSingle();
        }
    }
}
