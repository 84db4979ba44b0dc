/*
 * Links this device to a user account by email through the API client and unlinks it by signing
 * out, keeping the stored linking status and email in settings. LinkDevice moves to the thread
 * pool and calls TryLinkDevice, which calls the API and records WaitingForConfirmation or
 * Confirmed. It then calls ProcessLinkStatus, which starts a polling timer, shows a dialog and
 * calls the tracking callback. Finally it refreshes subscription info. The timer refreshes
 * subscription info every 5 s until settings reach Confirmed or its tries run out.
 * HandleUserTypeChanged, attached in the constructor and detached in Dispose, sets Confirmed for
 * Premium and NotLinked for Free.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.UnifiedApi;
using Foundation.Vpn.Api;
using NLog;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Properties;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Services.Linking
{
    internal sealed class LinkingService : ILinkingService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the one polling timer currently running; a new link attempt replaces it, and the
        /// timer clears it when it stops.
        /// </summary>
        private Timer _updateLinkingStatusTimer;

        public LinkingService(
            [NotNull] IApiClient apiClient,
            [NotNull] IDialogService dialogService,
            [NotNull] IApplicationSettingsService settingsService,
            [NotNull] ISubscriptionService subscriptionService,
            [NotNull] IUserService userService)
        {
            ApiClient = Check.NotNull(apiClient, nameof(apiClient));
            DialogService = Check.NotNull(dialogService, nameof(dialogService));
            SettingsService = Check.NotNull(settingsService, nameof(settingsService));
            SubscriptionService = Check.NotNull(subscriptionService, nameof(subscriptionService));
            UserService = Check.NotNull(userService, nameof(userService));

            UserService.UserTypeChanged += HandleUserTypeChanged;
        }

        private IApiClient ApiClient { get; }

        private IDialogService DialogService { get; }

        private ISubscriptionService SubscriptionService { get; }

        private IApplicationSettingsService SettingsService { get; }

        private IUserService UserService { get; }

        public void Dispose()
        {
            UserService.UserTypeChanged -= HandleUserTypeChanged;
            // Stops any polling still running; the field is null when no attempt was made or the
            // timer already stopped itself.
            _updateLinkingStatusTimer?.Dispose();
        }

        public async Task LinkDevice(string email, Action<string> trackingAction)
        {
            await new SwitchToThreadPool();

            Check.NotNull(email, nameof(email));
            Check.NotNull(trackingAction, nameof(trackingAction));

            // API failures come back as InternalError rather than as an exception; an unknown
            // status throws NotSupportedException, which faults this task.
            DeviceLinkStatus status = await TryLinkDevice(email);
            ProcessLinkStatus(status, trackingAction);

            // Runs after every handled outcome, failures included.
            await SubscriptionService.UpdateSubscriptionInfo();
        }

        public async Task UnlinkDevice()
        {
            await new SwitchToThreadPool();

            try
            {
                // Local settings are reset only when the server reports the session as anonymous;
                // any other response leaves them unchanged.
                SubscriptionStatus response = await ApiClient.SignOut();

                if (response.IsAnonymous)
                {
                    SettingsService.UserEmailAddress.Value = string.Empty;
                    SettingsService.LinkingStatus.Value = DeviceLinkingStatus.NotLinked;

                    await SubscriptionService.UpdateSubscriptionInfo();
                }
            }
            catch (UnifiedApiException ex)
            {
                // API errors are logged and swallowed, so the caller's task completes normally and
                // the previous email and status remain.
                Logger.Error(ex, "Failed to unlink device");
            }
        }

        private void ProcessLinkStatus(DeviceLinkStatus status, Action<string> trackingAction)
        {
            // Polling starts for every outcome, errors included, and restarts any earlier timer.
            // It always waits for Confirmed, so after Success, where settings hold
            // WaitingForConfirmation, it keeps polling until confirmation or the end.
            StartUpdateLinkingStatusTimer(DeviceLinkingStatus.Confirmed);

            switch (status)
            {
                case DeviceLinkStatus.Success:
                    DialogService.ShowSuccess(Properties.Resources.SignIn_CheckYourInbox);
                    // The tracking callback receives null on success and "unable link" on every
                    // failure case below.
                    trackingAction(null);
                    break;
                case DeviceLinkStatus.AlreadyLinkedToUser:
                    DialogService.ShowSuccess(Properties.Resources.SignIn_LinkedSuccessfully);
                    trackingAction(null);
                    break;
                case DeviceLinkStatus.TooManyDevicesLinked:
                    DialogService.ShowError(Properties.Resources.SignIn_LimitReached);
                    trackingAction("unable link");
                    break;
                case DeviceLinkStatus.UserNotAuthenticated:
                case DeviceLinkStatus.UserNotPremium:
                    DialogService.ShowError(Properties.Resources.SignIn_UnableToLink);
                    trackingAction("unable link");
                    break;
                case DeviceLinkStatus.InternalError:
                    DialogService.ShowError(Properties.Resources.SignIn_UnableToLinkTryAgain);
                    trackingAction("unable link");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        private async Task<DeviceLinkStatus> TryLinkDevice(string email)
        {
            // Starts as InternalError, so when LinkDevice throws a UnifiedApiException the method
            // returns InternalError.
            var status = DeviceLinkStatus.InternalError;

            try
            {
                status = await ApiClient.LinkDevice(email);

                switch (status)
                {
                    case DeviceLinkStatus.Success:
                        // Success only moves the status to WaitingForConfirmation; the dialog
                        // shown afterwards asks the user to check the inbox.
                        SettingsService.LinkingStatus.Value = DeviceLinkingStatus.WaitingForConfirmation;
                        break;
                    case DeviceLinkStatus.AlreadyLinkedToUser:
                        SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Confirmed;
                        break;
                    case DeviceLinkStatus.InternalError:
                    case DeviceLinkStatus.UserNotAuthenticated:
                    case DeviceLinkStatus.UserNotPremium:
                    case DeviceLinkStatus.TooManyDevicesLinked:
                        // Failure statuses leave the stored linking status as it was.
                        break;
                    default:
                        // The catch below handles only UnifiedApiException, so this exception
                        // reaches LinkDevice before any dialog or tracking call.
                        throw new NotSupportedException($"Device link status is not supported: {status}.");
                }
            }
            catch (UnifiedApiException ex)
            {
                Logger.Error(ex, "Failed to link device");
            }

            return status;
        }

        private void StartUpdateLinkingStatusTimer(DeviceLinkingStatus desiredStatus)
        {
            // 120 ticks at 5000 ms each is 600 s. Because the check below decrements after
            // comparing, the callback can run 121 times before it stops itself.
            const int count = 120; // 10 min.
            const int timeout = 5000; // ms.
            var tries = count;

            // Disposing the previous timer first keeps a single timer polling at a time.
            _updateLinkingStatusTimer?.Dispose();
            // Declared before the constructor call so the callback can capture the variable and
            // dispose its own timer.
            Timer timer = null;
            timer = new Timer(
                state =>
                {
                    // The returned task is not awaited, so the status read below may come from
                    // before this refresh completes.
                    SubscriptionService.UpdateSubscriptionInfo();

                    // With tries at 120, the check returns early while tries goes 120 down to 1
                    // and the status differs; when it reaches 0, or the status matches, the timer
                    // stops.
                    if (tries-- != 0 && SettingsService.LinkingStatus.Value != desiredStatus)
                    {
                        return;
                    }

                    timer.Dispose();
                    // The field is cleared only if it still holds this timer, so a newer timer
                    // from a later link attempt stays referenced.
                    Interlocked.CompareExchange(ref _updateLinkingStatusTimer, null, timer);
                },
                null,
                timeout,
                timeout);
            // The first callback is due after 5 s, so this assignment normally happens before the
            // callback's compare-exchange runs.
            _updateLinkingStatusTimer = timer;
        }

        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            // User types other than Premium and Free leave the linking status unchanged.
            switch (e.Value)
            {
                case UserType.Premium:
                    SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Confirmed;
                    break;
                case UserType.Free:
                    SettingsService.LinkingStatus.Value = DeviceLinkingStatus.NotLinked;
                    break;
            }
        }
    }
}
