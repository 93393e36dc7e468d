// Stands in for Prism (Prism.Core): the event aggregator of Prism.Events, written from the app's
// callers (Seguranca/RegistroAparelho.cs, MenuViewModel, login view models). Subscribers are held strongly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _uiContext };
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        readonly Guid _token = Guid.NewGuid();
        Action<SubscriptionToken> _unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction) => _unsubscribe = unsubscribeAction;

        public bool Equals(SubscriptionToken other) => other != null && _token == other._token;

        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);

        public override int GetHashCode() => _token.GetHashCode();

        public void Dispose()
        {
            _unsubscribe?.Invoke(this);
            _unsubscribe = null;
        }
    }

    public abstract class EventBase
    {
        internal sealed class Subscription
        {
            public SubscriptionToken Token;
            public Delegate Action;
            public Delegate Filter;
            public ThreadOption ThreadOption;
        }

        readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        internal SubscriptionToken AddSubscription(Delegate action, Delegate filter, ThreadOption threadOption)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
                _subscriptions.Add(new Subscription { Token = token, Action = action, Filter = filter, ThreadOption = threadOption });
            return token;
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
                return _subscriptions.Any(s => s.Token.Equals(token));
        }

        internal void RemoveByAction(Delegate action)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => Equals(s.Action, action));
        }

        internal bool ContainsAction(Delegate action)
        {
            lock (_subscriptions)
                return _subscriptions.Any(s => Equals(s.Action, action));
        }

        internal void InternalPublish(params object[] arguments)
        {
            Subscription[] current;
            lock (_subscriptions)
                current = _subscriptions.ToArray();
            foreach (var subscription in current)
            {
                if (subscription.Filter != null && !(bool)subscription.Filter.DynamicInvoke(arguments))
                    continue;
                var s = subscription;
                switch (s.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => s.Action.DynamicInvoke(arguments));
                        break;
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => s.Action.DynamicInvoke(arguments), null);
                        break;
                    default:
                        // Filters and handlers run through DynamicInvoke, so an exception they
                        // throw on the publisher thread reaches Publish wrapped in a
                        // TargetInvocationException. Prism calls them directly, and the original
                        // exception surfaces.
                        s.Action.DynamicInvoke(arguments);
                        break;
                }
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

        public SubscriptionToken Subscribe(Action action, bool keepSubscriberReferenceAlive) => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        /// <summary>
        /// keepSubscriberReferenceAlive is ignored, so every subscriber is held strongly until it
        /// is unsubscribed. In Prism, false keeps only a weak reference, and a subscriber that has
        /// been collected drops out.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => AddSubscription(action, null, threadOption);

        public virtual void Publish() => InternalPublish();

        /// <summary>
        /// Removes every subscription holding this delegate, while Prism removes only the first
        /// match.
        /// </summary>
        public virtual void Unsubscribe(Action subscriber) => RemoveByAction(subscriber);

        public virtual bool Contains(Action subscriber) => ContainsAction(subscriber);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        /// <summary>
        /// keepSubscriberReferenceAlive is ignored here too, and the subscriber is held strongly.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
            => AddSubscription(action, filter, threadOption);

        public virtual void Publish(TPayload payload) => InternalPublish(new object[] { payload });

        /// <summary>
        /// Removes every subscription holding this delegate, while Prism removes only the first
        /// match.
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber) => RemoveByAction(subscriber);

        public virtual bool Contains(Action<TPayload> subscriber) => ContainsAction(subscriber);
    }
}
