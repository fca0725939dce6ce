// Stand-in for Zenject's installers and kernel interfaces (Zenject), for running the game without the engine.
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public abstract class InstallerBase
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container { get; set; }

        /// <summary>
        /// The base InstallBindings does nothing in this stub, whereas Zenject's MonoInstaller
        /// throws NotImplementedException unless a subclass overrides it.
        /// </summary>
        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }
}
