/*
 * Six IAnalyticsIdentification variants stamp a HitBuilder with a client ID, a user ID or both.
 * The fixed variants capture a Guid or string once, at construction. The provider variants hold an
 * IValueProvider and read its Value on every Apply, so each hit gets whatever the provider returns
 * at that moment. Each constructor calls Bootstrapper.EnsureInitialized, and each Apply checks the
 * builder with Guard.NotNull and returns the result of the builder's ClientID/UserID chain, typed
 * as T, so callers can keep chaining.
 */
using System;
using System.Runtime.CompilerServices;
using Foundation.Analytics.Guards;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.Identification;
using Startup;
using StringData;

namespace Foundation.Analytics.Identification.Providers
{
    internal sealed class ClientIdentification : IAnalyticsIdentification
    {
        /// <summary>
        /// Guid is a value type, so there is no null check; Guid.Empty is stored as given.
        /// </summary>
        private readonly Guid _clientId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ClientIdentification(Guid clientId)
        {
            Bootstrapper.EnsureInitialized();
            this._clientId = clientId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            // The result is whatever ClientID returns as T, so the caller keeps its concrete
            // builder type.
            Guard.NotNull<T>(builder, StringTable.Get(354));
            return builder.ClientID(this._clientId);
        }
    }
    internal sealed class ClientProviderIdentification : IAnalyticsIdentification
    {
        private readonly Foundation.Common.Data.IValueProvider<Guid> _clientIdProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ClientProviderIdentification(Foundation.Common.Data.IValueProvider<Guid> clientIdProvider)
        {
            Bootstrapper.EnsureInitialized();
            // Only the provider object is checked here; the Guid it yields is not read until
            // Apply.
            this._clientIdProvider = Guard.NotNull<Foundation.Common.Data.IValueProvider<Guid>>(clientIdProvider, StringTable.Get(270));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            Guard.NotNull<T>(builder, StringTable.Get(354));
            // Value is read on each call, so a provider whose value changes gives different client
            // IDs on successive hits.
            return builder.ClientID(this._clientIdProvider.Value);
        }
    }
    internal sealed class MixedIdentification : IAnalyticsIdentification
    {
        private readonly Guid _clientId;
        private readonly string _userId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MixedIdentification(Guid clientId, string userId)
        {
            Bootstrapper.EnsureInitialized();
            this._clientId = clientId;
            // The user ID must pass the non-empty check, while the client Guid goes unchecked.
            this._userId = Guard.NotNullOrEmpty(userId, StringTable.Get(306));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            Guard.NotNull<T>(builder, StringTable.Get(354));
            // The client ID is set first, and UserID is then called on the builder that ClientID
            // returned.
            return builder.ClientID(this._clientId).UserID(this._userId);
        }
    }
    internal sealed class MixedProviderIdentification : IAnalyticsIdentification
    {
        private readonly Foundation.Common.Data.IValueProvider<Guid> _clientIdProvider;
        private readonly Foundation.Common.Data.IValueProvider<string> _userIdProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MixedProviderIdentification(Foundation.Common.Data.IValueProvider<Guid> clientIdProvider, Foundation.Common.Data.IValueProvider<string> userIdProvider)
        {
            Bootstrapper.EnsureInitialized();
            this._clientIdProvider = Guard.NotNull<Foundation.Common.Data.IValueProvider<Guid>>(clientIdProvider, StringTable.Get(270));
            // Each provider is checked on its own, using the same StringTable labels (270 and 322)
            // as the single-provider classes.
            this._userIdProvider = Guard.NotNull<Foundation.Common.Data.IValueProvider<string>>(userIdProvider, StringTable.Get(322));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            Guard.NotNull<T>(builder, StringTable.Get(354));
            // Both providers are read once per Apply, client first. The user ID string they yield
            // goes to UserID without the non-empty check that MixedIdentification applies at
            // construction.
            return builder.ClientID(this._clientIdProvider.Value).UserID(this._userIdProvider.Value);
        }
    }
    internal sealed class FixedUserIdentification : IAnalyticsIdentification
    {
        private readonly string _userId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FixedUserIdentification(string userId)
        {
            Bootstrapper.EnsureInitialized();
            this._userId = Guard.NotNullOrEmpty(userId, StringTable.Get(306));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            Guard.NotNull<T>(builder, StringTable.Get(354));
            // Only the user ID is set; whatever client ID the builder already holds is left as it
            // was.
            return builder.UserID(this._userId);
        }
    }

    internal sealed class ProvidedUserIdentification : IAnalyticsIdentification
    {
        private readonly Foundation.Common.Data.IValueProvider<string> _userIdProvider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ProvidedUserIdentification(Foundation.Common.Data.IValueProvider<string> userIdProvider)
        {
            Bootstrapper.EnsureInitialized();
            this._userIdProvider = Guard.NotNull<Foundation.Common.Data.IValueProvider<string>>(userIdProvider, StringTable.Get(322));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Apply<T>(T builder) where T : HitBuilder
        {
            Guard.NotNull<T>(builder, StringTable.Get(354));
            // The provider is read on each call, and its string is passed on as given.
            return builder.UserID(this._userIdProvider.Value);
        }
    }
}
