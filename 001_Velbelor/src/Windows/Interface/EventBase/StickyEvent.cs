/*
 * Parameterless Prism event that counts how often it was published while nobody was subscribed and
 * replays those publishes once a subscriber arrives.
 */
using System;
using Prism.Events;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.EventBase
{
    internal class StickyEvent : PubSubEvent
    {
        private long pendingCount;
        
        private bool HasSubscribers => Subscriptions.Count > 0;

        public override void Publish()
        {
            pendingCount++;
            FlushPending();
        }

        private void FlushPending()
        {
            if (!HasSubscribers)
                return;

            // Example: three publishes with no subscribers leave the count at 3, so the first
            // Subscribe raises the event three times.
            for (int i = 0; i < pendingCount; i++)
                base.Publish();

            pendingCount = 0;
        }

        public override SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            var token = base.Subscribe(action, threadOption, keepSubscriberReferenceAlive);
            FlushPending();
            return token;
        }
    }
}
