// Stand-in for Prism.Core (Prism.Events), written for this project: an event aggregator that
// delivers each published event to its subscribers on the publisher's thread, the UI thread (the
// SynchronizationContext captured when the aggregator was built) or a pool thread. Subscribers are
// always held by strong references; keepSubscriberReferenceAlive is accepted and has no effect.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
	public enum ThreadOption
	{
		PublisherThread,
		UIThread,
		BackgroundThread,
	}

	public interface IEventAggregator
	{
		TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
	}

	public class EventAggregator : IEventAggregator
	{
		readonly Dictionary<Type, EventBase> mEvents = new Dictionary<Type, EventBase>();

		// Build the aggregator on the UI thread: UIThread subscribers are called through this context.
		readonly SynchronizationContext mUiContext = SynchronizationContext.Current;

		/// <summary>One event instance per type for the aggregator's lifetime.</summary>
		public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
		{
			lock (mEvents)
			{
				if (!mEvents.TryGetValue(typeof(TEventType), out var e))
					mEvents[typeof(TEventType)] = e = new TEventType { SynchronizationContext = mUiContext };
				return (TEventType)e;
			}
		}
	}

	public interface IEventSubscription
	{
		SubscriptionToken SubscriptionToken { get; }
	}

	/// <summary>Disposing the token ends its subscription.</summary>
	public sealed class SubscriptionToken : IDisposable
	{
		readonly Action<SubscriptionToken> mUnsubscribe;

		public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction)
		{
			mUnsubscribe = unsubscribeAction;
		}

		public void Dispose() => mUnsubscribe?.Invoke(this);
	}

	public abstract class EventBase
	{
		readonly List<IEventSubscription> mSubscriptions = new List<IEventSubscription>();

		/// <summary>Where UIThread subscribers are called; without one they are called on the publisher's thread.</summary>
		public SynchronizationContext SynchronizationContext { get; set; }

		protected ICollection<IEventSubscription> Subscriptions => mSubscriptions;

		public virtual void Unsubscribe(SubscriptionToken token)
		{
			lock (mSubscriptions) mSubscriptions.RemoveAll(s => s.SubscriptionToken == token);
		}

		private protected SubscriptionToken InternalSubscribe(Delegate handler, Action<object> invoke, ThreadOption threadOption, Predicate<object> filter)
		{
			var subscription = new Subscription(handler, invoke, threadOption, filter, new SubscriptionToken(Unsubscribe));
			lock (mSubscriptions) mSubscriptions.Add(subscription);
			return subscription.SubscriptionToken;
		}

		private protected void InternalUnsubscribe(Delegate handler)
		{
			lock (mSubscriptions)
			{
				var index = mSubscriptions.FindIndex(s => Equals(((Subscription)s).Handler, handler));
				if (index >= 0) mSubscriptions.RemoveAt(index);
			}
		}

		/// <summary>The filter runs on the publisher's thread; the handler on the thread its subscription asked for.</summary>
		private protected void InternalPublish(object payload)
		{
			IEventSubscription[] subscriptions;
			lock (mSubscriptions) subscriptions = mSubscriptions.ToArray();
			foreach (Subscription s in subscriptions)
			{
				if (s.Filter != null && !s.Filter(payload)) continue;
				var context = SynchronizationContext;
				if (s.ThreadOption == ThreadOption.UIThread && context != null) context.Post(_ => s.Invoke(payload), null);
				else if (s.ThreadOption == ThreadOption.BackgroundThread) Task.Run(() => s.Invoke(payload));
				else s.Invoke(payload);
			}
		}

		sealed class Subscription : IEventSubscription
		{
			public Subscription(Delegate handler, Action<object> invoke, ThreadOption threadOption, Predicate<object> filter, SubscriptionToken token)
			{
				Handler = handler;
				Invoke = invoke;
				ThreadOption = threadOption;
				Filter = filter;
				SubscriptionToken = token;
			}

			public Delegate Handler { get; }
			public Action<object> Invoke { get; }
			public ThreadOption ThreadOption { get; }
			public Predicate<object> Filter { get; }
			public SubscriptionToken SubscriptionToken { get; }
		}
	}

	/// <summary>An event without payload.</summary>
	public class PubSubEvent : EventBase
	{
		public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

		public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

		public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			return InternalSubscribe(action, _ => action(), threadOption, null);
		}

		public virtual void Publish() => InternalPublish(null);

		public virtual void Unsubscribe(Action subscriber) => InternalUnsubscribe(subscriber);
	}

	/// <summary>An event that carries a <typeparamref name="TPayload"/>; a filter can skip payloads per subscriber.</summary>
	public class PubSubEvent<TPayload> : EventBase
	{
		public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

		public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false);

		public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
			=> Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

		public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			return InternalSubscribe(action, p => action((TPayload)p), threadOption, filter == null ? (Predicate<object>)null : p => filter((TPayload)p));
		}

		public virtual void Publish(TPayload payload) => InternalPublish(payload);

		public virtual void Unsubscribe(Action<TPayload> subscriber) => InternalUnsubscribe(subscriber);
	}
}
