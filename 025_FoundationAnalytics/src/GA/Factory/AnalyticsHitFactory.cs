/*
 * Creates the builder for each kind of analytics hit (event, transaction, item, social, timing,
 * page view and exception) behind IAnalyticsHitFactory. Each factory method first passes its
 * string arguments to Guard.NotNullOrEmpty, with a label taken from StringTable by index. It then
 * constructs and returns a new builder, so no builder is shared between calls. Construction of the
 * factory calls Bootstrapper.EnsureInitialized before any of these methods can be used.
 */
using System;
using System.Runtime.CompilerServices;
using Checks;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Builder;
using Startup;
using StringData;

namespace Foundation.Analytics.GA.Factory
{
    internal sealed class AnalyticsHitFactory : IAnalyticsHitFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AnalyticsHitFactory()
        {
            // Runs once per factory instance, before any builder method can be reached, because
            // every builder method is an instance method.
            Bootstrapper.EnsureInitialized();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventHitBuilder Event(string category, string action)
        {
            Guard.NotNullOrEmpty(category, StringTable.Get(372));
            // The action label index 392 is shared with Social, and the category label index 372
            // with Timing, so both checks report the same label in each place.
            Guard.NotNullOrEmpty(action, StringTable.Get(392));
            return new EventHitBuilder(category, action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TransactionHitBuilder Transaction(string transactionId)
        {
            Guard.NotNullOrEmpty(transactionId, StringTable.Get(408));
            return new TransactionHitBuilder(transactionId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ItemHitBuilder Item(string transactionId, string name)
        {
            Guard.NotNullOrEmpty(transactionId, StringTable.Get(408));
            Guard.NotNullOrEmpty(name, StringTable.Get(438));
            return new ItemHitBuilder(transactionId, name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SocialHitBuilder Social(string network, string action, string target)
        {
            Guard.NotNullOrEmpty(network, StringTable.Get(458));
            Guard.NotNullOrEmpty(action, StringTable.Get(392));
            Guard.NotNullOrEmpty(target, StringTable.Get(476));
            return new SocialHitBuilder(network, action, target);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimingHitBuilder Timing(string category, string variable, long time)
        {
            Guard.NotNullOrEmpty(category, StringTable.Get(372));
            Guard.NotNullOrEmpty(variable, StringTable.Get(492));
            // Only the two strings are checked; time goes to the builder as given, including zero
            // or negative values.
            return new TimingHitBuilder(category, variable, time);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PageViewHitBuilder PageView(string location)
        {
            Guard.NotNullOrEmpty(location, StringTable.Get(512));
            return new PageViewHitBuilder(location);
        }

        /// <summary>
        /// Alternative to the single-location overload: host name and path are checked separately
        /// and go to a different PageViewHitBuilder constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PageViewHitBuilder PageView(string hostName, string path)
        {
            Guard.NotNullOrEmpty(hostName, StringTable.Get(532));
            Guard.NotNullOrEmpty(path, StringTable.Get(544));
            return new PageViewHitBuilder(hostName, path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExceptionHitBuilder Exception()
        {
            // Takes no arguments, so there is nothing to check before building.
            return new ExceptionHitBuilder();
        }
    }
}
