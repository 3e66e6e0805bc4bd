using System;
using System.Collections.Generic;

namespace LastLine.Core
{
    /// <summary>
    /// The single event seam. Emit(evt, payload) to announce; On(evt,
    /// fn) to listen and returns an unsubscribe delegate. Compose, don't
    /// edit: a new module taps an existing event instead of modifying the
    /// module that emits it.
    /// Not thread-safe: subscribe, unsubscribe and emit must all happen
    /// on one thread.
    /// </summary>
    public sealed class EventBus
    {
        private readonly Dictionary<string, List<Action<object>>> handlers =
            new Dictionary<string, List<Action<object>>>();

        /// <summary>
        /// Listen for an event. Returns a delegate that removes this one
        /// subscription when called. Emit() snapshots the handler list
        /// before calling anything, so a handler that unsubscribes, or
        /// subscribes to again, mid-emit won't disturb the receivers that
        /// were already queued but haven't run yet.
        /// </summary>
        public Action On(string evt, Action<object> fn)
        {
            if (!handlers.TryGetValue(evt, out List<Action<object>> list))
            {
                list = new List<Action<object>>();
                handlers[evt] = list;
            }
            list.Add(fn);
            // Captures this event's list and removes one matching entry, so a delegate subscribed
            // twice needs two calls to drop both. The list stays in the map even once it is empty.
            return () => list.Remove(fn);
        }

        /// <summary>
        /// Announce an event. Receivers run synchronously, in the order
        /// they subscribed, and finish before Emit() returns.
        /// </summary>
        public void Emit(string evt, object payload = null)
        {
            if (!handlers.TryGetValue(evt, out List<Action<object>> list))
            {
                // With no subscribers the payload is simply dropped.
                return;
            }

            // A handler that throws skips every handler after it, and the exception leaves Emit.
            foreach (Action<object> fn in list.ToArray())
            {
                fn(payload);
            }
        }
    }
}
