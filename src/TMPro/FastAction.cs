using System.Collections.Generic;

namespace TMPro
{
    /// <summary>
    /// An expanded version of System.Action using a linked list instead of an array for faster add and remove.
    /// </summary>

    public class FastAction
    {
        /// <summary>
        /// lookup maps each listener to its list node, so Remove needs no list search. Both
        /// collections must always hold the same entries.
        /// </summary>
        LinkedList<System.Action> delegates = new LinkedList<System.Action>();
        Dictionary<System.Action, LinkedListNode<System.Action>> lookup = new Dictionary<System.Action, LinkedListNode<System.Action>>();

        /// <summary>
        /// Add a new listener.
        /// </summary>

        public void Add (System.Action rhs)
        {
            // An existing listener is ignored, so each runs at most once per Call. A null listener
            // throws from the dictionary.
            if (lookup.ContainsKey(rhs)) return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        /// <summary>
        /// Remove a previously added listener.
        /// </summary>

        public void Remove (System.Action rhs)
        {
            LinkedListNode<System.Action> node;

            // Removing a listener that was never added does nothing.
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        /// <summary>
        /// Equivalent to System.Action.Invoke().
        /// </summary>

        public void Call ()
        {
            // Listeners run in insertion order, and one added during Call also runs. Removing the
            // running listener ends this Call, because a removed node's Next is null. A throwing
            // listener stops the rest.
            for (LinkedListNode<System.Action> ptr = delegates.First; ptr != null; ptr = ptr.Next)
                ptr.Value();
        }
    }

    /// <summary>
    /// A single-parameter version of FastAction.
    /// </summary>

    public class FastAction<A>
    {
        /// <summary>
        /// Same structure and rules as FastAction, with one argument passed to every listener.
        /// </summary>
        LinkedList<System.Action<A>> delegates = new LinkedList<System.Action<A>>();
        Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>> lookup = new Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>>();

        /// <summary>
        /// Add a new listener.
        /// </summary>

        public void Add (System.Action<A> rhs)
        {
            // Duplicate listeners are ignored; a null listener throws from the dictionary.
            if (lookup.ContainsKey(rhs)) return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        /// <summary>
        /// Remove a previously added listener.
        /// </summary>

        public void Remove (System.Action<A> rhs)
        {
            LinkedListNode<System.Action<A>> node;

            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        /// <summary>
        /// Equivalent to System.Action.Invoke().
        /// </summary>

        public void Call (A a)
        {
            // Runs in insertion order; removing the running listener ends this Call.
            for (LinkedListNode<System.Action<A>> ptr = delegates.First; ptr != null; ptr = ptr.Next)
                ptr.Value(a);
        }
    }

    /// <summary>
    /// A two-parameter version of FastAction.
    /// </summary>

    public class FastAction<A, B>
    {
        /// <summary>
        /// Same structure and rules as FastAction, with two arguments passed to every listener.
        /// </summary>
        LinkedList<System.Action<A, B>> delegates = new LinkedList<System.Action<A, B>>();
        Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>> lookup = new Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>>();

        /// <summary>
        /// Add a new listener.
        /// </summary>

        public void Add (System.Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs)) return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        /// <summary>
        /// Remove a previously added listener.
        /// </summary>

        public void Remove (System.Action<A, B> rhs)
        {
            LinkedListNode<System.Action<A, B>> node;

            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        /// <summary>
        /// Equivalent to System.Action.Invoke().
        /// </summary>

        public void Call (A a, B b)
        {
            // Runs in insertion order; removing the running listener ends this Call.
            for (LinkedListNode<System.Action<A, B>> ptr = delegates.First; ptr != null; ptr = ptr.Next)
                ptr.Value(a, b);
        }
    }

    /// <summary>
    /// A three-parameter version of FastAction.
    /// </summary>

    public class FastAction<A, B, C>
    {
        /// <summary>
        /// Same structure and rules as FastAction, with three arguments passed to every listener.
        /// </summary>
        LinkedList<System.Action<A, B, C>> delegates = new LinkedList<System.Action<A, B, C>>();
        Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>> lookup = new Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>>();

        /// <summary>
        /// Add a new listener.
        /// </summary>

        public void Add (System.Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs)) return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        /// <summary>
        /// Remove a previously added listener.
        /// </summary>

        public void Remove (System.Action<A, B, C> rhs)
        {
            LinkedListNode<System.Action<A, B, C>> node;

            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        /// <summary>
        /// Equivalent to System.Action.Invoke().
        /// </summary>

        public void Call (A a, B b, C c)
        {
            // Runs in insertion order; removing the running listener ends this Call.
            for (LinkedListNode<System.Action<A, B, C>> ptr = delegates.First; ptr != null; ptr = ptr.Next)
                ptr.Value(a, b, c);
        }
    }
}
