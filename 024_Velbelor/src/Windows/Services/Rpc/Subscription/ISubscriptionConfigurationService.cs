/*
 * Declares two internal contracts. One raises a plain SubscriptionChanged event, and the other
 * extends ISubscriptionService with the current SubscriptionConfiguration.
 */
using System;
using Foundation.Common.Rpc.Subscription;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Services.Rpc.Subscription
{
    internal interface ISubscriptionNotifications
    {
        event EventHandler SubscriptionChanged;
    }

    internal interface ISubscriptionConfigurationService : ISubscriptionService
    {
        SubscriptionConfiguration SubscriptionConfiguration { get; }
    }
}
