// Stand-in for Zenject's DiContainer, binders and factories (Zenject), for running the game without the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    // One binding: how its concrete type is made, and whether it is one instance per concrete type.
    internal class Binding
    {
        internal readonly DiContainer Owner;
        internal Type Concrete;
        internal bool Single;
        internal Func<Action<object>, object> Create;

        internal Binding(DiContainer owner, Type concrete)
        {
            Owner = owner;
            Concrete = concrete;
        }

        internal object Get()
        {
            object instance;
            if (Single && Owner.Singletons.TryGetValue(Concrete, out instance))
            {
                return instance;
            }
            // The instance is registered before its members are injected, so circular member injection works.
            Action<object> register = o => { if (Single) Owner.Singletons[Concrete] = o; };
            return Create != null ? Create(register) : Owner.Instantiate(Concrete, register);
        }
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly DiContainer parent;
        private readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<Type, List<Action<object>>> signalHandlers = new Dictionary<Type, List<Action<object>>>();
        internal readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

        public DiContainer(DiContainer parent = null)
        {
            this.parent = parent;
        }

        private Binding Register(Binding binding, params Type[] contracts)
        {
            foreach (var contract in contracts)
            {
                List<Binding> list;
                if (!bindings.TryGetValue(contract, out list))
                {
                    bindings[contract] = list = new List<Binding>();
                }
                list.Add(binding);
            }
            return binding;
        }

        public ConcreteBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteBinderGeneric<TContract>(Register(new Binding(this, typeof(TContract)), typeof(TContract)));
        }

        public ConcreteBinderGeneric<TContract> Rebind<TContract>()
        {
            bindings.Remove(typeof(TContract));
            return Bind<TContract>();
        }

        public FactoryFromBinder<TParam1, TParam2, TValue> BindFactory<TParam1, TParam2, TValue, TFactory>()
            where TFactory : PlaceholderFactory<TParam1, TParam2, TValue>
        {
            var binding = Register(new Binding(this, typeof(TFactory)) { Single = true }, typeof(TFactory));
            return new FactoryFromBinder<TParam1, TParam2, TValue>(binding);
        }

        public void DeclareSignal<TSignal>() where TSignal : SignalBase
        {
            var binding = new Binding(this, typeof(TSignal)) { Single = true };
            binding.Create = register => Instantiate(typeof(TSignal), o =>
            {
                ((SignalBase)o).Handlers = HandlersOf(typeof(TSignal));
                register(o);
            });
            Register(binding, typeof(TSignal));
        }

        public SignalHandlerBinder BindSignal<TSignal>() where TSignal : Signal<TSignal>
        {
            return new SignalHandlerBinder(this, typeof(TSignal));
        }

        public SignalHandlerBinder<TParam1> BindSignal<TParam1, TSignal>() where TSignal : Signal<TParam1, TSignal>
        {
            return new SignalHandlerBinder<TParam1>(this, typeof(TSignal));
        }

        internal List<Action<object>> HandlersOf(Type signal)
        {
            List<Action<object>> list;
            if (!signalHandlers.TryGetValue(signal, out list))
            {
                signalHandlers[signal] = list = new List<Action<object>>();
            }
            return list;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null);
        }

        internal object Resolve(Type type, object injectee)
        {
            if (type == typeof(DiContainer))
            {
                return this;
            }
            // A List<T> is looked up as a contract of its own, so it needs a binding of that exact
            // type, while Zenject fills such a list with every binding of T.
            for (var container = this; container != null; container = container.parent)
            {
                List<Binding> list;
                if (container.bindings.TryGetValue(type, out list) && list.Count > 0)
                {
                    if (list.Count > 1)
                    {
                        throw new ZenjectException("Found multiple bindings for type '" + type + "'" + Describe(injectee));
                    }
                    return list[0].Get();
                }
            }
            throw new ZenjectException("Unable to resolve type '" + type + "'" + Describe(injectee));
        }

        private static string Describe(object injectee)
        {
            return injectee == null ? "" : " while injecting into '" + ((injectee as Type) ?? injectee.GetType()).FullName + "'";
        }

        // Every instance bound to the contract in this container, in binding order.
        internal List<T> ResolveAllLocal<T>()
        {
            List<Binding> list;
            return bindings.TryGetValue(typeof(T), out list) ? list.Select(b => (T)b.Get()).ToList() : new List<T>();
        }

        public T Instantiate<T>()
        {
            return (T)Instantiate(typeof(T), null);
        }

        internal object Instantiate(Type type, Action<object> register)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException("Cannot instantiate abstract type '" + type + "'");
            }
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                ?? constructors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            object instance = constructor == null
                ? Activator.CreateInstance(type)
                : constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, constructor.GetParameters().Select(p => Resolve(p.ParameterType, type)).ToArray(), null);
            if (register != null)
            {
                register(instance);
            }
            Inject(instance);
            return instance;
        }

        // [Inject] fields and properties, then [Inject] methods, base classes first.
        internal void Inject(object instance)
        {
            var chain = new List<Type>();
            for (var t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute), false)))
                {
                    field.SetValue(instance, Resolve(field.FieldType, instance));
                }
                foreach (var property in t.GetProperties(Members).Where(p => p.IsDefined(typeof(InjectAttribute), false)))
                {
                    property.SetValue(instance, Resolve(property.PropertyType, instance));
                }
            }
            foreach (var t in chain)
            {
                foreach (var method in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute), false) && m.GetBaseDefinition().DeclaringType == t))
                {
                    var args = method.GetParameters().Select(p => Resolve(p.ParameterType, instance)).ToArray();
                    method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }

        // The MonoBehaviours of a hierarchy, children before parents, as Zenject injects them.
        internal static void Collect(GameObject gameObject, List<MonoBehaviour> result)
        {
            var transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                Collect(transform.GetChild(i).gameObject, result);
            }
            result.AddRange(gameObject.GetComponents<MonoBehaviour>());
        }

        internal void InjectGameObject(GameObject gameObject)
        {
            var list = new List<MonoBehaviour>();
            Collect(gameObject, list);
            list.ForEach(Inject);
        }

        // Copies the template with the template set inactive, so no Awake runs before injection.
        internal static GameObject InstantiateInactive(GameObject prefab, Transform parentTransform, out bool wasActive)
        {
            wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            try
            {
                return parentTransform != null ? UnityEngine.Object.Instantiate(prefab, parentTransform) : UnityEngine.Object.Instantiate(prefab);
            }
            finally
            {
                prefab.SetActive(wasActive);
            }
        }

        public GameObject InstantiatePrefab(GameObject prefab)
        {
            return InstantiatePrefab(prefab, null);
        }

        public GameObject InstantiatePrefab(GameObject prefab, Transform parentTransform)
        {
            bool wasActive;
            var gameObject = InstantiateInactive(prefab, parentTransform, out wasActive);
            InjectGameObject(gameObject);
            if (wasActive)
            {
                gameObject.SetActive(true);
            }
            return gameObject;
        }
    }

    public class ScopeArgConditionCopyNonLazyBinder
    {
        internal readonly Binding Binding;

        internal ScopeArgConditionCopyNonLazyBinder(Binding binding)
        {
            Binding = binding;
        }

        public ScopeArgConditionCopyNonLazyBinder AsSingle()
        {
            Binding.Single = true;
            return this;
        }

        public ScopeArgConditionCopyNonLazyBinder AsTransient()
        {
            Binding.Single = false;
            return this;
        }
    }

    public class FromBinder : ScopeArgConditionCopyNonLazyBinder
    {
        internal FromBinder(Binding binding) : base(binding)
        {
        }

        public ScopeArgConditionCopyNonLazyBinder FromNewComponentOnNewGameObject()
        {
            var binding = Binding;
            binding.Create = register =>
            {
                var gameObject = new GameObject(binding.Concrete.Name);
                gameObject.SetActive(false);
                var component = gameObject.AddComponent(binding.Concrete);
                register(component);
                binding.Owner.InjectGameObject(gameObject);
                gameObject.SetActive(true);
                return component;
            };
            return this;
        }

        public ScopeArgConditionCopyNonLazyBinder FromComponentInNewPrefabResource(string resourcePath)
        {
            var binding = Binding;
            binding.Create = register =>
            {
                var prefab = Resources.Load<GameObject>(resourcePath);
                if (prefab == null)
                {
                    throw new ZenjectException("Could not find prefab resource '" + resourcePath + "' for type '" + binding.Concrete + "'");
                }
                bool wasActive;
                var gameObject = DiContainer.InstantiateInactive(prefab, null, out wasActive);
                var list = new List<MonoBehaviour>();
                DiContainer.Collect(gameObject, list);
                var component = list.LastOrDefault(binding.Concrete.IsInstanceOfType);
                if (component == null)
                {
                    throw new ZenjectException("Prefab resource '" + resourcePath + "' has no component of type '" + binding.Concrete + "'");
                }
                register(component);
                list.ForEach(binding.Owner.Inject);
                if (wasActive)
                {
                    gameObject.SetActive(true);
                }
                return component;
            };
            return this;
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinder
    {
        internal ConcreteBinderGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinder To<TConcrete>() where TConcrete : TContract
        {
            Binding.Concrete = typeof(TConcrete);
            return this;
        }
    }

    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public class PlaceholderFactory<TParam1, TParam2, TValue> : IFactory<TParam1, TParam2, TValue>
    {
        internal Func<IFactory<TParam1, TParam2, TValue>> Provider;

        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            // Without FromFactory this stub throws, while Zenject by default builds TValue itself
            // through the container, passing the two arguments.
            if (Provider == null)
            {
                throw new ZenjectException("Factory '" + GetType() + "' has no FromFactory binding");
            }
            return Provider().Create(param1, param2);
        }
    }

    public class FactoryFromBinder<TParam1, TParam2, TValue>
    {
        private readonly Binding binding;

        internal FactoryFromBinder(Binding binding)
        {
            this.binding = binding;
        }

        // The custom factory is made through the container once, on the first Create.
        public void FromFactory<TCustomFactory>() where TCustomFactory : IFactory<TParam1, TParam2, TValue>
        {
            var custom = new Binding(binding.Owner, typeof(TCustomFactory)) { Single = true };
            binding.Create = register => binding.Owner.Instantiate(binding.Concrete, o =>
            {
                ((PlaceholderFactory<TParam1, TParam2, TValue>)o).Provider = () => (IFactory<TParam1, TParam2, TValue>)custom.Get();
                register(o);
            });
        }
    }
}
