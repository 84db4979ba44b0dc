/*
 * Buffers payload-free publishes made while there are no subscribers and replays them once one
 * subscribes. Publish and Subscribe both call Flush, which delivers the pending count through the
 * base event and then resets it.
 */
using System;
using Prism.Events;

namespace Vpn.Client.Interface.Events
{
    internal class CachedEvent : PubSubEvent
    {
        private long _eventsNumber;

        private bool HasSubscribers => Subscriptions.Count > 0;

        public override void Publish()
        {
            _eventsNumber++;
            Flush();
        }

        private void Flush()
        {
            if (!HasSubscribers)
            {
                return;
            }
            // Three publishes before any subscription make the first Subscribe deliver three
            // times; the count then returns to zero.
            for (int i = 0; i < _eventsNumber; i++)
            {
                base.Publish();
            }
            _eventsNumber = 0;
        }

        public override SubscriptionToken Subscribe(Action action, ThreadOption threadOption,
            bool keepSubscriberReferenceAlive)
        {
            var result = base.Subscribe(action, threadOption, keepSubscriberReferenceAlive);
            Flush();
            return result;
        }
    }
}
