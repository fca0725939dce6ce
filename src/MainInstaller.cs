/*
 * Zenject installer for the main scene. It binds shared services as singletons, declares
 * application signals, registers a prefab factory, and then lets each feature installer add its
 * own bindings. InitializationSequence is bound last as IInitializable, so Zenject runs it after
 * the container is built.
 */
using Briletec.Definition;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class MainInstaller : MonoInstaller<MainInstaller>
    {
        public override void InstallBindings()
        {
            // FromNewComponentOnNewGameObject creates a GameObject that carries the component,
            // which is how MonoBehaviour services are bound.
            Container
                .Bind<CoroutineRunner>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();
            Container
                .Bind<ApplicationService>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();
            Container.DeclareSignal<ApplicationGameLoadedSignal>();
            Container.DeclareSignal<ApplicationPauseStatusChangedSignal>();

            // android back button
            Container.DeclareSignal<PhoneBackButtonPressedSignal>();

            // savefile
            Container.Bind<SaveFileService>().AsSingle();

            // universal prefab factory
            Container
                .BindFactory<string, string, GameObject, PrefabFactory>()
                .FromFactory<CustomPrefabFactory>();

            Container
                .Bind<ObjectPool>()
                .FromNewComponentOnNewGameObject()
                .AsSingle();

            Container
                .Bind<IconFactory>()
                .AsSingle();
            Container
                .Bind<StringFactory>()
                .AsSingle();

            Container
                .Bind<AssetCache>()
                .AsSingle();

            // Each feature installer adds its bindings to this same container, so they can inject
            // the services bound above.
            TrackingInstaller.Install(Container);
            PlayfabInstaller.Install(Container);
            UIInstaller.Install(Container);
            MonetisationInstaller.Install(Container);
            LocalNotificationInstaller.Install(Container);
            SoundInstaller.Install(Container);
            MetaGameInstaller.Install(Container);
            GameplayInstaller.Install(Container);
            SocialInstaller.Install(Container);
            GooglePlayInstaller.Install(Container);

            // Because it is bound as IInitializable only, the sequence's Initialize runs once the
            // container and all of the bindings above are in place.
            Container
                .Bind<IInitializable>()
                .To<InitializationSequence>()
                .AsSingle();
        }
    }
}
