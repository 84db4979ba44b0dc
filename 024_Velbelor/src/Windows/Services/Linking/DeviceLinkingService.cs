/*
 * Links and unlinks this device to an account by email through the API client, and mirrors each
 * outcome into the linking status stored in application settings. LinkDevice calls the API and
 * stores the result. It then shows a dialog, reports to the caller's tracking action and refreshes
 * subscription info. It also starts a timer that keeps refreshing subscription info until the
 * stored status reaches Confirmed or the attempts run out. User type change events rewrite the
 * same stored status, so the poller and the event handler share that setting. Dispose detaches the
 * handler and stops any running poll.
 */
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Properties;
using Velbelor.Windows.Services.Subscription;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.UnifiedApi;
using Foundation.Vpn.Api;
using NLog;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Linking
{
  internal sealed class DeviceLinkingService : ILinkingService, IDisposable
  {
    private static readonly ILogger Logger;
    /// <summary>
    /// Holds at most one polling timer; each new poll disposes the previous one, and the callback
    /// clears the field when polling ends.
    /// </summary>
    private Timer _pollingTimer;
    private readonly IApiClient _apiClient;
    private readonly IDialogService _dialogService;
    private readonly ISubscriptionService _subscriptionService;
    private readonly IApplicationSettingsService _settingsService;
    private readonly IUserService _userService;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DeviceLinkingService(
      IApiClient apiClient,
      IDialogService dialogService,
      IApplicationSettingsService settingsService,
      ISubscriptionService subscriptionService,
      IUserService userService)
    {
      _apiClient = apiClient ?? throw new ArgumentNullException(nameof (apiClient));
      _dialogService = dialogService ?? throw new ArgumentNullException(nameof (dialogService));
      _settingsService = settingsService ?? throw new ArgumentNullException(nameof (settingsService));
      _subscriptionService = subscriptionService ?? throw new ArgumentNullException(nameof (subscriptionService));
      _userService = userService ?? throw new ArgumentNullException(nameof (userService));
      // Dispose removes this handler with an equal delegate, which matches because it targets the
      // same instance and method.
      UserService.UserTypeChanged += new ValueEventHandler<UserType>(HandleUserTypeChanged);
    }

    private IApiClient ApiClient
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => _apiClient;
    }

    private IDialogService DialogService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => _dialogService;
    }

    private ISubscriptionService SubscriptionService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => _subscriptionService;
    }

    private IApplicationSettingsService SettingsService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => _settingsService;
    }

    private IUserService UserService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => _userService;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      UserService.UserTypeChanged -= new ValueEventHandler<UserType>(HandleUserTypeChanged);
      _pollingTimer?.Dispose();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task LinkDevice(string email, Action<string> trackingAction)
    {
      // Continues on a thread-pool thread, so the argument checks and all later work run off the
      // caller's thread; argument errors reach the caller through the returned task.
      await new SwitchToThreadPool();
      if (email == null)
        throw new ArgumentNullException(nameof (email));
      if (trackingAction == null)
        throw new ArgumentNullException(nameof (trackingAction));
      // A NotSupportedException for an unknown status escapes here, so no dialog is shown, no
      // polling starts and subscription info is not refreshed.
      DeviceLinkStatus deviceLinkStatus = await LinkDeviceCore(email);
      HandleLinkStatus(deviceLinkStatus, trackingAction);
      await SubscriptionService.UpdateSubscriptionInfo();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task UnlinkDevice()
    {
      await new SwitchToThreadPool();
      try
      {
        SubscriptionStatus subscriptionStatus = await ApiClient.SignOut();
        // The local email and linking status are cleared only when the server reports an anonymous
        // subscription; otherwise they stay as they were.
        if (subscriptionStatus.IsAnonymous)
        {
          SettingsService.UserEmailAddress.Value = string.Empty;
          SettingsService.LinkingStatus.Value = DeviceLinkingStatus.NotLinked;
          await SubscriptionService.UpdateSubscriptionInfo();
        }
      }
      catch (UnifiedApiException ex)
      {
        Logger.Error((Exception) ex, "(Linking) Unable to unlink device");
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task<DeviceLinkStatus> LinkDeviceCore(string email)
    {
      // Starts as Failed so that when an API exception is caught below, Failed is returned and the
      // user sees the try-again message.
      DeviceLinkStatus status = DeviceLinkStatus.Failed;
      try
      {
        status = await ApiClient.LinkDevice(email);
        switch (status)
        {
          case DeviceLinkStatus.WaitingForConfirmation:
            SettingsService.LinkingStatus.Value = DeviceLinkingStatus.WaitingForConfirmation;
            break;
          case DeviceLinkStatus.Linked:
            SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Confirmed;
            break;
          // These outcomes leave the stored linking status untouched.
          case DeviceLinkStatus.Failed:
          case DeviceLinkStatus.SameEmailAddress:
          case DeviceLinkStatus.EmailInUse:
          case DeviceLinkStatus.LimitReached:
            break;
          default:
            throw new NotSupportedException(string.Format("{0} is not supported", (object) status));
        }
      }
      catch (UnifiedApiException ex)
      {
        Logger.Error((Exception) ex, "(Linking) Unable to link device");
      }
      return status;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StartLinkingStatusPolling(DeviceLinkingStatus expectedStatus)
    {
      // The callback captures this counter. With a 5000 ms period the timer fires at most 121
      // times, about ten minutes, because it stops on the tick whose read of the counter is
      // already 0.
      int remainingAttempts = 120;
      _pollingTimer?.Dispose();
      _pollingTimer = new Timer((TimerCallback) (state =>
      {
        // The refresh is not awaited, so the status check below may read the value from before
        // this refresh completes.
        SubscriptionService.UpdateSubscriptionInfo();
        int attempts = remainingAttempts;
        remainingAttempts = attempts - 1;
        // Polling continues while attempts remain and the stored status differs from the expected
        // one; otherwise the timer is disposed and the field cleared.
        if (attempts != 0 && SettingsService.LinkingStatus.Value != expectedStatus)
          return;
        _pollingTimer.Dispose();
        _pollingTimer = (Timer) null;
      }), (object) null, 5000, 5000);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleLinkStatus(DeviceLinkStatus status, Action<string> trackingAction)
    {
      // Polling starts for every outcome, failures included, before any dialog is shown.
      StartLinkingStatusPolling(DeviceLinkingStatus.Confirmed);
      switch (status)
      {
        case DeviceLinkStatus.WaitingForConfirmation:
          DialogService.ShowSuccess(Resources.SignIn_CheckYourInbox);
          // Success outcomes pass null to the tracking action, and failures pass "Fail".
          trackingAction((string) null);
          break;
        case DeviceLinkStatus.Linked:
          DialogService.ShowSuccess(Resources.SignIn_LinkedSuccessfully);
          trackingAction((string) null);
          break;
        case DeviceLinkStatus.LimitReached:
          DialogService.ShowError(Resources.SignIn_LimitReached);
          trackingAction("Fail");
          break;
        case DeviceLinkStatus.SameEmailAddress:
        case DeviceLinkStatus.EmailInUse:
          DialogService.ShowError(Resources.SignIn_UnableToLink);
          trackingAction("Fail");
          break;
        case DeviceLinkStatus.Failed:
          DialogService.ShowError(Resources.SignIn_UnableToLinkTryAgain);
          trackingAction("Fail");
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof (status), (object) status, (string) null);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
    {
      // Premium marks the link confirmed, which can end a running poll on its next tick. The
      // default user type resets the status to NotLinked, and any other type leaves it as it is.
      if (e.Value == UserType.Premium)
      {
        SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Confirmed;
        return;
      }
      if (e.Value == default (UserType))
        SettingsService.LinkingStatus.Value = DeviceLinkingStatus.NotLinked;
    }

    /// <summary>
    /// Creates the shared logger, named after this class, before any instance or static member is
    /// used.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static DeviceLinkingService() => Logger = LogManager.GetCurrentClassLogger();
  }
}
