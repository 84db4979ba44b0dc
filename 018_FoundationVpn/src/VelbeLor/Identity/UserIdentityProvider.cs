/*
 * Builds the current user's identity from the subscription that the API client returns. A
 * non-anonymous subscription yields a premium user whose expiry is taken from the first unexpired
 * package; an anonymous one yields a free user valid one year from now. Device counts and login
 * pass through unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Identity;
using Foundation.UnifiedApi;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Vpn.VelbeLor.Identity
{
    public class UserIdentityProvider : IIdentityProvider<UserIdentity>
    {
        private readonly UnifiedApiClient _unifiedApiClient;

        public UserIdentityProvider(UnifiedApiClient unifiedApiClient)
        {
            _unifiedApiClient = Guard.VerifyArgumentNotNull(unifiedApiClient);
        }

        public async Task<UserIdentity> QueryIdentity()
        {
            var subscription = await _unifiedApiClient.QuerySubscription();
            var isActive = !subscription.IsAnonymous;

            // A non-anonymous subscription with no unexpired package throws
            // InvalidOperationException instead of producing an expiry date.
            var validUntil = isActive
                ? (subscription.Packages.FirstOrDefault(x => !x.HasExpired) ?? throw new InvalidOperationException($"{nameof(subscription.IsAnonymous)} is false but there is no subscription package with expiration date info.")).ExpirationDate
                : DateTime.Now.AddYears(1);

            // The fourth argument repeats the non-anonymous test that also picks Premium over
            // Free.
            return new UserIdentity(
                isActive ? UserType.Premium : UserType.Free,
                validUntil,
                true,
                !subscription.IsAnonymous,
                subscription.DevicesUsed,
                subscription.DevicesMax,
                subscription.Login);
        }
    }
}
