// Stand-in for Zenject's SceneContext, ProjectContext and kernel (Zenject), for running the game without the engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    // Initializes the container's IInitializables in its Start and ticks its ITickables in its Update.
    public class MonoKernel : MonoBehaviour
    {
        private List<IInitializable> initializables;
        private List<ITickable> tickables;

        internal void Init(DiContainer container)
        {
            initializables = container.ResolveAllLocal<IInitializable>();
            tickables = container.ResolveAllLocal<ITickable>();
        }

        private void Start()
        {
            foreach (var initializable in initializables)
            {
                initializable.Initialize();
            }
        }

        /// <summary>
        /// Only Tick runs each frame, while Zenject's kernel also runs late and fixed tickables and
        /// disposes IDisposables on destroy.
        /// </summary>
        private void Update()
        {
            foreach (var tickable in tickables)
            {
                tickable.Tick();
            }
        }
    }

    public class ProjectContext : MonoBehaviour
    {
        private static ProjectContext instance;

        static ProjectContext()
        {
            Engine.Resetting += () => instance = null;
        }

        public DiContainer Container { get; private set; }

        // Made once per Engine reset from the Resources/ProjectContext prefab, with the MonoInstallers on it.
        public static ProjectContext Instance
        {
            get
            {
                if (instance == null)
                {
                    var prefab = Resources.Load<GameObject>("ProjectContext");
                    bool wasActive = true;
                    var gameObject = prefab != null ? DiContainer.InstantiateInactive(prefab, null, out wasActive) : new GameObject("ProjectContext");
                    Object.DontDestroyOnLoad(gameObject);
                    instance = gameObject.GetComponent<ProjectContext>() ?? gameObject.AddComponent<ProjectContext>();
                    instance.Container = new DiContainer();
                    Install(instance.Container, gameObject.GetComponents<MonoInstaller>());
                    instance.Container.InjectGameObject(gameObject);
                    gameObject.AddComponent<MonoKernel>().Init(instance.Container);
                    if (wasActive)
                    {
                        gameObject.SetActive(true);
                    }
                }
                return instance;
            }
        }

        internal static void Install(DiContainer container, IEnumerable<MonoInstaller> installers)
        {
            foreach (var installer in installers)
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
        }
    }

    public class SceneContext : MonoBehaviour
    {
        public IEnumerable<MonoInstaller> Installers { get; set; } = new MonoInstaller[0];

        public DiContainer Container { get; private set; }

        // Installs the project and scene bindings, injects the scene's objects; the kernel starts next frame.
        public void Run()
        {
            // Nothing in this stub calls Run, while Zenject's SceneContext runs itself from Awake
            // unless its autoRun is off.
            Container = new DiContainer(ProjectContext.Instance.Container);
            ProjectContext.Install(Container, Installers);
            var sceneBehaviours = new List<MonoBehaviour>();
            foreach (var root in Object.FindObjectsOfType<GameObject>(true).Where(g => g.transform.parent == null && g.GetComponent<ProjectContext>() == null))
            {
                DiContainer.Collect(root, sceneBehaviours);
            }
            foreach (var behaviour in sceneBehaviours.Where(b => !(b is MonoInstaller)))
            {
                Container.Inject(behaviour);
            }
            gameObject.AddComponent<MonoKernel>().Init(Container);
        }
    }
}
