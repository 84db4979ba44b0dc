/*
 * Links a device to an account by email, signs out through the unified API client, and records
 * each outcome in persisted settings. SignIn calls QueryLinking and then reads UserIdentity.
 * SignOut calls SignOutInternal and then reads the same property. That getter queries the identity
 * provider synchronously and raises UserIdentityChanged with the result on every read. A
 * UnifiedApiException is logged and becomes an Unknown status or a no-op instead of being thrown.
 * Event subscriptions are updated lock-free with compare-and-swap loops.
 */
using NLog;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Rpc;
using Foundation.UnifiedApi;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Vpn.Common;
using ILogger = NLog.ILogger;

namespace Foundation.Vpn.VelbeLor
{
    /// <summary>An account manager implementation for VelbeLor.</summary>
    public sealed class BnAccountManager : IAccountManager
    {
        /// <summary>The logger.</summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>The settings service.</summary>
        private readonly ISettingsService _settingsService;

        /// <summary>The unified api client.</summary>
        private readonly UnifiedApiClient _unifiedApiClient;

        /// <summary>The user identity provider.</summary>
        private readonly UserIdentityProvider _userIdentityProvider;

        /// <summary>The user identity changed event.</summary>
        private ValueEventHandler<IUserIdentity> _userIdentityChanged;

        /// <summary>Initializes a new instance of the BnAccountManager class.</summary>
        /// <param name="userIdentityProvider">The user identity provider.</param>
        /// <param name="unifiedApiClient">The unified api client.</param>
        /// <param name="settingsService">The settings service.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BnAccountManager(
            UserIdentityProvider userIdentityProvider,
            UnifiedApiClient unifiedApiClient,
            ISettingsService settingsService)
        {
            _userIdentityProvider = Guard.VerifyArgumentNotNull(userIdentityProvider);
            _unifiedApiClient = Guard.VerifyArgumentNotNull(unifiedApiClient);
            _settingsService = Guard.VerifyArgumentNotNull(settingsService);
        }

        /// <summary>Gets the user identity provider.</summary>
        public UserIdentityProvider UserIdentityProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _userIdentityProvider; }
        }

        /// <summary>Gets the user identity.</summary>
        public IUserIdentity UserIdentity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Task.Run moves the query onto a thread-pool thread, and .Result blocks the
                // caller until it completes. If the query fails, the exception arrives wrapped in
                // an AggregateException.
                var identity = Task.Run(() => UserIdentityProvider.QueryIdentity()).Result;

                // Every read of this property raises the event, so each SignIn and SignOut
                // notifies subscribers once through it. The ?. operator reads the field once, so a
                // handler removed concurrently cannot turn the call into a null invocation.
                _userIdentityChanged?.Invoke(this, new ValueEventArgs<IUserIdentity>(identity));

                return identity;
            }
        }

        /// <summary>Query linking.</summary>
        /// <param name="email">The email.</param>
        /// <returns>The device link status.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<DeviceLinkStatus> QueryLinking(string email)
        {
            try
            {
                var linkStatus = await _unifiedApiClient.LinkDevice(email);

                // Only Accepted and Confirmed change settings; any other status is returned
                // without persisting anything. Accepted is stored as WaitingConfirmation because
                // the link still awaits confirmation, and Confirmed is stored as Confirmed.
                switch (linkStatus)
                {
                    case DeviceLinkStatus.Accepted:
                        {
                            // Settings are loaded fresh in each case, changed in one field and
                            // saved back whole, so other stored values keep their current state.
                            var settings = _settingsService.LoadSettings();

                            settings.LinkingStatus = DeviceLinkingStatus.WaitingConfirmation;

                            _settingsService.SaveSettings(settings);

                            break;
                        }
                    case DeviceLinkStatus.Confirmed:
                        {
                            var settings = _settingsService.LoadSettings();

                            settings.LinkingStatus = DeviceLinkingStatus.Confirmed;

                            _settingsService.SaveSettings(settings);

                            break;
                        }
                }

                return linkStatus;
            }
            catch (UnifiedApiException e)
            {
                // Only UnifiedApiException is caught here; any other exception propagates out to
                // SignIn. The caller sees an API failure as DeviceLinkStatus.Unknown.
                Logger.Error(string.Format(Strings.BN_LINK_DEVICE_FAILED, 0), e);

                return DeviceLinkStatus.Unknown;
            }
        }

        /// <summary>Sign in email.</summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns>The user identity.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<IUserIdentity> SignIn(ICredentials credentials)
        {
            Guard.ThrowIfNullArgument(credentials);

            // The 'as' cast yields null for any other credential type, so non-email credentials
            // are rejected with an ArgumentException rather than an InvalidCastException.
            var emailCredentials = credentials as EmailCredentials;

            if (emailCredentials == null)
            {
                throw new ArgumentException(Strings.BN_SIGN_IN_EMAIL_MISSING, Strings.CREDENTIALS);
            }

            var email = emailCredentials.Email;

            // Linking finishes before the identity is read, and the resulting status is then
            // stamped onto that identity object.
            var deviceLinkStatus = await QueryLinking(email);

            // The cast assumes the provider returns the concrete UserIdentity; any other
            // IUserIdentity implementation throws InvalidCastException here.
            var account = (UserIdentity) UserIdentity;

            account.CurrentDeviceLinkStatus = deviceLinkStatus;

            return account;
        }

        /// <summary>Sign out.</summary>
        /// <returns>The user identity.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<IUserIdentity> SignOut()
        {
            // SignOutInternal logs API failures and does not rethrow them, so an identity is still
            // returned after a failed sign-out call.
            await SignOutInternal();

            return UserIdentity;
        }

        /// <summary>Sign out internal.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SignOutInternal()
        {
            try
            {
                var subscriptionStatus = await _unifiedApiClient.SignOut();

                // Stored email and linking state are cleared only when the service reports an
                // anonymous status afterwards; otherwise settings stay untouched.
                if (subscriptionStatus.IsAnonymous)
                {
                    var settings = _settingsService.LoadSettings();

                    settings.UserEmailAddress = string.Empty;
                    settings.LinkingStatus = DeviceLinkingStatus.NotLinked;

                    _settingsService.SaveSettings(settings);
                }
            }
            catch (UnifiedApiException e)
            {
                Logger.Error(string.Format(Strings.BN_SIGN_OUT_FAILED, 0), e);
            }
        }

        /// <summary>Event queue for all listeners interested in UserIdentityChanged events.</summary>
        public event ValueEventHandler<IUserIdentity> UserIdentityChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // This loop combines the new handler with a snapshot and publishes the result only
                // if the field still holds that snapshot; otherwise it retries with the value
                // CompareExchange returned. For example, threads adding A and B both see null: one
                // publishes A, and the other sees A and retries, producing A+B.
                var current = _userIdentityChanged;
                ValueEventHandler<IUserIdentity> original;

                do
                {
                    original = current;
                    var combined = (ValueEventHandler<IUserIdentity>) Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref _userIdentityChanged, combined, original);
                }
                while (!ReferenceEquals(current, original));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // This uses the same retry loop as add, with Delegate.Remove. Removing a handler
                // that was never added leaves the list unchanged, and the swap still succeeds on
                // the first pass.
                var current = _userIdentityChanged;
                ValueEventHandler<IUserIdentity> original;

                do
                {
                    original = current;
                    var remaining = (ValueEventHandler<IUserIdentity>) Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref _userIdentityChanged, remaining, original);
                }
                while (!ReferenceEquals(current, original));
            }
        }
    }
}
