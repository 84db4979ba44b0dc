/*
 * Builds analytics identities of three kinds (client, user, or both), each from either a fixed
 * value or an IValueProvider that supplies it. Arguments are checked with Guard before the
 * identification object is created, so a bad argument throws and nothing is built. Client Guid
 * values are not checked, so Guid.Empty is accepted, while user id strings must be non-null and
 * not whitespace-only.
 */
using Foundation.Analytics.Guards;
using Foundation.Analytics.Runtime;
using Foundation.Analytics.Identification.Providers;
using Foundation.Common.Data;
using System;

namespace Foundation.Analytics.Identification
{
    internal sealed class AnalyticsIdentificationFactory : IAnalyticsIdentificationFactory
    {
        public IAnalyticsIdentification Client(Guid clientId)
        {
            return new ClientIdentification(clientId);
        }

        public IAnalyticsIdentification Client(IValueProvider<Guid> clientIdProvider)
        {
            Guard.NotNull(clientIdProvider, "clientIdProvider");
            return new ClientProviderIdentification(clientIdProvider);
        }

        public IAnalyticsIdentification User(string userId)
        {
            // Rejects null, "" and whitespace-only ids before UserIdentification sees them.
            Guard.NotNullOrEmpty(userId, "userId");
            return new UserIdentification(userId);
        }

        public IAnalyticsIdentification User(IValueProvider<string> userIdProvider)
        {
            Guard.NotNull(userIdProvider, "userIdProvider");
            return new UserProviderIdentification(userIdProvider);
        }

        public IAnalyticsIdentification Mixed(Guid clientId, string userId)
        {
            // Only the user id is checked; the Guid passes through unvalidated.
            Guard.NotNullOrEmpty(userId, "userId");
            return new MixedIdentification(clientId, userId);
        }

        public IAnalyticsIdentification Mixed(IValueProvider<Guid> clientIdProvider, IValueProvider<string> userIdProvider)
        {
            // The providers are checked in order, so when both are null the exception names
            // clientIdProvider.
            Guard.NotNull(clientIdProvider, "clientIdProvider");
            Guard.NotNull(userIdProvider, "userIdProvider");
            return new MixedProviderIdentification(clientIdProvider, userIdProvider);
        }

        public AnalyticsIdentificationFactory()
        {
            // Runs the shared runtime setup whenever a factory is created, as the guard attributes
            // do.
            RuntimeBootstrap.EnsureInitialized();
        }
    }
}
