// Stands in for Prism 2 (Composite Application Library), Microsoft.Practices.Composite.Events, which is not served:
// IEventAggregator, EventAggregator, EventBase and CompositePresentationEvent<TPayload>, a working publish/subscribe
// (subscribers are held strongly and called on the publisher's thread).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Events
{
    /// <summary>
    /// Hands out the one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Gets the instance of an event type.
        /// </summary>
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// Gets the instance of an event type, created the first time it is asked for.
        /// </summary>
        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            EventBase existing;
            if (!this.events.TryGetValue(typeof(TEvent), out existing))
            {
                existing = new TEvent();
                this.events.Add(typeof(TEvent), existing);
            }

            return (TEvent)existing;
        }
    }

    /// <summary>
    /// Base of every event the aggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event carrying a payload of type <typeparamref name="TPayload"/> to its subscribers.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Subscribes an action to the event.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            this.subscribers.Add(action);
        }

        /// <summary>
        /// Calls every subscriber with the payload, in the order they subscribed.
        /// </summary>
        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> action in this.subscribers.ToArray())
            {
                action(payload);
            }
        }
    }
}
