// Stand-in for Prism's Events namespace: one event object per type, subscribers called on the
// publishing thread or posted to the UI thread's synchronization context.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<(Action<TPayload> action, ThreadOption option)> subscribers = new List<(Action<TPayload>, ThreadOption)>();

        public void Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            // Subscribers are held strongly here, whereas Prism keeps weak references by default,
            // so a subscriber that never unsubscribes stays alive.
            lock (subscribers) subscribers.Add((action, threadOption));
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscribers) subscribers.RemoveAll(s => s.action == subscriber);
        }

        public void Publish(TPayload payload)
        {
            (Action<TPayload> action, ThreadOption option)[] snapshot;
            lock (subscribers) snapshot = subscribers.ToArray();
            foreach (var (action, option) in snapshot)
            {
                // Without a context, a UI-thread subscriber runs on the publishing thread here;
                // Prism refuses such a subscription instead.
                if (option == ThreadOption.UIThread && SynchronizationContext != null)
                    SynchronizationContext.Post(_ => action(payload), null);
                else
                    action(payload);
            }
        }
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = context };
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
