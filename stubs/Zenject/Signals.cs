// Stand-in for Zenject 5's signals (Zenject.Signal, SignalHandlerBinder), for running the game without the engine.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase
    {
        // The handlers bound with BindSignal in the declaring container, looked up on every fire.
        internal List<Action<object>> Handlers;

        internal void RunHandlers(object parameter)
        {
            if (Handlers != null)
            {
                foreach (var handler in Handlers.ToArray())
                {
                    handler(parameter);
                }
            }
        }
    }

    public abstract class Signal<TDerived> : SignalBase where TDerived : Signal<TDerived>
    {
        private readonly List<Action> listeners = new List<Action>();

        /// <summary>
        /// A listener that was already added is skipped silently in this stub, whereas Zenject's
        /// Listen asserts that it was not added before.
        /// </summary>
        public void Listen(Action listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// Removing a listener that was never added passes silently here, whereas Zenject's
        /// Unlisten asserts that the removal succeeded.
        /// </summary>
        public void Unlisten(Action listener)
        {
            listeners.Remove(listener);
        }

        public void Fire()
        {
            RunHandlers(null);
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase where TDerived : Signal<TParam1, TDerived>
    {
        private readonly List<Action<TParam1>> listeners = new List<Action<TParam1>>();

        public void Listen(Action<TParam1> listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void Unlisten(Action<TParam1> listener)
        {
            listeners.Remove(listener);
        }

        public void Fire(TParam1 parameter)
        {
            RunHandlers(parameter);
            foreach (var listener in listeners.ToArray())
            {
                listener(parameter);
            }
        }
    }

    public class SignalHandlerBinder
    {
        private readonly DiContainer container;
        private readonly Type signal;

        internal SignalHandlerBinder(DiContainer container, Type signal)
        {
            this.container = container;
            this.signal = signal;
        }

        public ScopeArgConditionCopyNonLazyBinder To<THandler>(Func<THandler, Action> method)
        {
            var handler = new Binding(container, typeof(THandler));
            container.HandlersOf(signal).Add(p => method((THandler)handler.Get())());
            return new ScopeArgConditionCopyNonLazyBinder(handler);
        }
    }

    public class SignalHandlerBinder<TParam1>
    {
        private readonly DiContainer container;
        private readonly Type signal;

        internal SignalHandlerBinder(DiContainer container, Type signal)
        {
            this.container = container;
            this.signal = signal;
        }

        public ScopeArgConditionCopyNonLazyBinder To<THandler>(Func<THandler, Action<TParam1>> method)
        {
            var handler = new Binding(container, typeof(THandler));
            container.HandlersOf(signal).Add(p => method((THandler)handler.Get())((TParam1)p));
            return new ScopeArgConditionCopyNonLazyBinder(handler);
        }
    }
}
