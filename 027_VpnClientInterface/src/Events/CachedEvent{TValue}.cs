/*
 * Adds the same buffering to payload events. Payloads published while there are no subscribers are
 * queued in order and delivered once a subscriber arrives. Publish and Subscribe both hold a lock
 * on the list, so a publish cannot interleave with a replay.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

namespace Vpn.Client.Interface.Events
{
    internal class CachedEvent<TValue> : PubSubEvent<TValue>
    {
        private readonly List<TValue> _events = new List<TValue>();

        private bool HasSubscribers => Subscriptions.Count > 0;

        public override void Publish(TValue payload)
        {
            lock (_events)
            {
                _events.Add(payload);
                Flush();
            }
        }

        public override SubscriptionToken Subscribe(Action<TValue> action,
            ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TValue> filter)
        {
            lock (_events)
            {
                var result = base.Subscribe(action, threadOption, keepSubscriberReferenceAlive, filter);
                Flush();
                return result;
            }
        }

        private void Flush()
        {
            if (!HasSubscribers)
            {
                return;
            }
            // Replays in publish order. The list is cleared only after every queued value has gone
            // out, so the next flush starts empty.
            foreach (var value in _events)
            {
                base.Publish(value);
            }
            _events.Clear();
        }
    }
}
