/*
 * Prism event that queues payloads published while there are no subscribers and delivers them in
 * publish order once someone subscribes; Publish and Subscribe both lock the queue.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.EventBase
{
    internal class StickyPayloadEvent<TPayload> : PubSubEvent<TPayload>
    {
        private readonly List<TPayload> pendingPayloads = new List<TPayload>();

        private bool HasSubscribers => Subscriptions.Count > 0;

        public override void Publish(TPayload payload)
        {
            lock (pendingPayloads)
            {
                pendingPayloads.Add(payload);
                FlushPending();
            }
        }

        public override SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive,
            Predicate<TPayload> filter)
        {
            lock (pendingPayloads)
            {
                // Subscribing and flushing under one lock keeps a concurrent Publish from slipping
                // a payload in between them.
                var token = base.Subscribe(action, threadOption, keepSubscriberReferenceAlive, filter);
                FlushPending();
                return token;
            }
        }

        private void FlushPending()
        {
            if (!HasSubscribers)
                return;

            foreach (TPayload item in pendingPayloads)
                base.Publish(item);

            // Once cleared, these payloads are not delivered to later subscribers.
            pendingPayloads.Clear();
        }
    }
}
