/*
 * Keeps ordered, duplicate-free lists of delegates with constant-time removal, in four versions
 * for zero to three arguments that share one design. A linked list holds the call order, and a
 * dictionary maps each delegate to its node, so Remove needs no search. Call walks from the first
 * node to the last and runs the delegates in the order they were first added.
 */
using System;
using System.Collections.Generic;

namespace TMPro
{
    //parameter-less version, use when you don't need to send the data the moment the delegate is invoked
    public class FastAction
    {
        /// <summary>
        /// Holds the call order; the delegate added first runs first.
        /// </summary>
        LinkedList<Action> delegates = new LinkedList<Action>();
        /// <summary>
        /// Maps each delegate to its node. It is keyed by delegate equality, so an equal delegate
        /// counts as the same entry.
        /// </summary>
        Dictionary<Action, LinkedListNode<Action>> lookup = new Dictionary<Action, LinkedListNode<Action>>();

        public void Add(Action rhs)
        {
            // An equal delegate that is already present is ignored, so it keeps its first position
            // and runs once per Call.
            if (lookup.ContainsKey(rhs))
                return;

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action rhs)
        {
            LinkedListNode<Action> node;
            // Removing an unknown delegate does nothing; both collections change together, so they
            // stay in step.
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            // With no delegates, nothing runs.
            for (LinkedListNode<Action> current = delegates.First; current != null; current = current.Next)
                current.Value();
        }
    }

    /// <summary>
    /// Same design as above, passing one argument to each delegate.
    /// </summary>
    public class FastAction<A>
    {
        LinkedList<Action<A>> delegates = new LinkedList<Action<A>>();
        Dictionary<Action<A>, LinkedListNode<Action<A>>> lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();

        public void Add(Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A> rhs)
        {
            LinkedListNode<Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            for (LinkedListNode<Action<A>> current = delegates.First; current != null; current = current.Next)
                current.Value(a);
        }
    }

    /// <summary>
    /// Same design, forwarding two arguments unchanged to every delegate in order.
    /// </summary>
    public class FastAction<A, B>
    {
        LinkedList<Action<A, B>> delegates = new LinkedList<Action<A, B>>();
        Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>> lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();

        public void Add(Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A, B> rhs)
        {
            LinkedListNode<Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            for (LinkedListNode<Action<A, B>> current = delegates.First; current != null; current = current.Next)
                current.Value(a, b);
        }
    }

    /// <summary>
    /// Same design, forwarding three arguments unchanged to every delegate in order.
    /// </summary>
    public class FastAction<A, B, C>
    {
        LinkedList<Action<A, B, C>> delegates = new LinkedList<Action<A, B, C>>();
        Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();

        public void Add(Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A, B, C> rhs)
        {
            LinkedListNode<Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            for (LinkedListNode<Action<A, B, C>> current = delegates.First; current != null; current = current.Next)
                current.Value(a, b, c);
        }
    }
}
