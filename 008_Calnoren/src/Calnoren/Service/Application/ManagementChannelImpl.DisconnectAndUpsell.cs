/*
 * Handles the service side of disconnecting and of upsell prompts: it passes a disconnect reason
 * to the backend, opens a browser after a disconnect, throttles the disconnected upsell, and picks
 * an upsell from subscription changes. It also replays queued uninstall feedback events from a
 * file. TrySetupPaidUpsellRequests hooks OnSubscriptionStatusChanged to the subscription provider,
 * so later status changes drive the upsell requests. The nested AsyncOperationScope types capture
 * the WCF callback channel of the current call and report completion, with a result, when
 * disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Logging;
using Foundation.Common.Networking;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Tracking;
using Foundation.NativeCrashReport;
using Foundation.Premium;
using Foundation.Update;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.Common.Extensions;
using Foundation.Vpn.Cooldown;
using Foundation.Vpn.Security;
using Foundation.Vpn.Sdk;
using Calnoren.Common;
using Calnoren.Common.Client.Fakes;
using Calnoren.Common.Rpc;
using Calnoren.Common.Support;
using Calnoren.Common.Wcf;
using Calnoren.Service.Backend;
using Calnoren.Service.Backend.Purchase;
using Calnoren.Service.Common;
using Calnoren.Service.Configuration;
using Calnoren.Service.Protection;
using Calnoren.Service.Support;
using NLog;
using TrafficStats = Calnoren.Common.Rpc.TrafficStats;

namespace Calnoren.Service.Application
{
	public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
	{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private async ValueTask DisconnectAsync(string reason)
    {
      // Moves the rest of the method off the caller's thread before any backend work starts.
      await TaskHelper.SwitchToPoolThread();
      string text = (string) null;
      try
      {
        // Only Enterprise products forward the caller's reason; Consumer and unknown product types
        // disconnect with a null reason.
        switch (_productInstance.ProductType)
        {
          case ProductType.Consumer:
            text = (string) null;
            break;
          case ProductType.Enterprise:
            text = reason;
            break;
          default:
            Logger.Warn(CStringifier.Stringify(-2090568299), _productInstance.ProductType);
            break;
        }
      }
      catch (Exception ex)
      {
        // A failure while picking the reason is logged only, so the disconnect below still runs
        // with whatever text holds.
        Logger.Warn(ex, CStringifier.Stringify(-2090568229));
      }
      // With no backend factory, an already finished task is awaited, so the method simply
      // completes.
      await Task.WhenAll(_backendFactory?.Disconnect(text).AsTask() ?? Task.FromResult<object>(null));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string MapConnectionReason(ConnectionReason reason)
    {
      // Both known reasons map to fixed strings; any other value is logged and falls back to its
      // enum name, e.g. a new member Foo becomes "Foo".
      switch (reason)
      {
        case ConnectionReason.RESERVED_1:
          return CStringifier.Stringify(3022);
        case ConnectionReason.Premium:
          return CStringifier.Stringify(3034);
        default:
          Logger.Warn(CStringifier.Stringify(3060), (object) reason);
          return reason.ToString();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void TrySetupPaidUpsellRequests()
    {
      // Products that are not paid-only get neither the network state update nor the subscription
      // handler.
      if (!this.IsPaidOnly())
        return;
      // Syncs the network change manager with the current state before the handler sees its first
      // change.
      this.UpdateNetworkChangeManagerEnabledState();
      this._subscriptionProvider.ValueChanged += new ValueEventHandler<SubscriptionStatus>(this.OnSubscriptionStatusChanged);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void TryRequestDisconnectedUpsellNotification()
    {
      string key = CStringifier.Stringify(3130);
      DateTimeOffset minValue = default(DateTimeOffset);
      // A missing or unreadable timestamp becomes MinValue, so the first call always passes the
      // three-day check.
      if (!this._registryDataContainer.TryRead<DateTimeOffset>(key, ref minValue))
        minValue = DateTimeOffset.MinValue;
      // Throttles to one request per three days: a stamp written 2 days ago returns here, one
      // written 4 days ago goes on.
      if (DateTimeOffset.UtcNow - minValue < TimeSpan.FromDays(3.0))
        return;
      this._upsellRequestsManager.RequestUpsell(UpsellRequest.UpsellDisconnected);
      // The stamp is written only after the request; if the write fails, the old stamp stays and
      // the next call requests again.
      if (((IDataContainer) this._registryDataContainer).TryWrite(key, (object) DateTimeOffset.UtcNow))
        return;
      Logger.Warn(CStringifier.Stringify(3200));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEventTracker GetEventTracker()
    {
      // Returns null when no backend factory exists.
      return this._backendFactory?.EventTracker;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RegisterEventTracker(IServiceRegistrar x)
    {
      // Registers the _eventTracker field, not the result of GetEventTracker, as the single
      // IEventTracker instance.
      x.RegisterSingleton(new Type[1]
      {
        typeof (IEventTracker)
      }, (object) this._eventTracker);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnSubscriptionConfigurationChanged(object sender, ValueEventArgs<string> __)
    {
      this._purchaseFacade.InvalidateSubscriptionConfiguration();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetUserSetting(Guid key, object value)
    {
      try
      {
        // Errors from looking up or assigning the setting are logged with the key and not
        // rethrown.
        this._userSettingsManager.QuerySetting(key).Value = value;
      }
      catch (Exception ex)
      {
        Logger.Error(ex, (IFormatProvider) CultureInfo.InvariantCulture, CStringifier.Stringify(3324), new object[1]
        {
          (object) key
        });
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task TrySendUninstallFeedback()
    {
      string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      // The file sits under the common application data folder, in a folder named by the product's
      // display name and two fixed path segments.
      string fileName = Path.Combine(commonAppData, this._productInstance.DisplayName, CStringifier.Stringify(5674), CStringifier.Stringify(5684));
      try
      {
        if (File.Exists(fileName))
        {
          using (FileStream reader = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
          {
            using (StreamReader streamReader = new StreamReader((Stream) reader))
            {
              string line;
              while ((line = await streamReader.ReadLineAsync()) != null)
              {
                string text = string.Empty;
                try
                {
                  // Each line is Base64 text holding a UTF-8 event; a bad line is logged and
                  // skipped, and later lines are still read.
                  text = Encoding.UTF8.GetString(Convert.FromBase64String(line));
                  this.TrackInstallerEvent(text);
                }
                catch (Exception ex)
                {
                  Logger.Error(ex, CStringifier.Stringify(5708), new object[1]
                  {
                    (object) text
                  });
                }
              }
            }
          }
          // Deletion runs only after every line is read, so an I/O error while opening or reading
          // leaves the file for a later call.
          File.Delete(fileName);
        }
      }
      catch (IOException ex)
      {
        Logger.Error((Exception) ex, CStringifier.Stringify(5742), new object[1]
        {
          (object) fileName
        });
      }
      catch (Exception ex)
      {
        Logger.Error(ex, CStringifier.Stringify(5812));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private async ValueTask<object> OnDisconnect(ConnectionReason disconnectReason)
    {
      // Moves off the caller's thread before the browser path lookup and process start.
      await TaskHelper.SwitchToPoolThread();
      string browserPath = await this._productInstance.GetBrowserPath();
      string browserArgs;
      // The built URI is only checked for being a valid absolute URI; when it is, the arguments
      // are a fixed string, otherwise they are empty.
      browserArgs = Uri.TryCreate(UriExtensions.BuildUri(CStringifier.Stringify(-2090567271), CStringifier.Stringify(-2090567262), CStringifier.Stringify(-2090567249), CStringifier.Stringify(-2090567236), new Dictionary<string, string>()
      {
        {
          CStringifier.Stringify(-2090567208),
          CStringifier.Stringify(-2090567197)
        },
        {
          CStringifier.Stringify(-2090567156),
          ManagementChannelImpl.MapConnectionReason(disconnectReason)
        }
      }).ToString(), UriKind.Absolute, out Uri _) ? CStringifier.Stringify(-2090567119) : string.Empty;
      // Without a browser path nothing is started; the result is always null either way.
      if (string.IsNullOrEmpty(browserPath))
        return (object) null;
      try
      {
        // A failure to start the browser is logged with its path and does not fault the returned
        // task.
        ExecutableHelper.Start(browserPath, browserArgs);
      }
      catch (Exception ex)
      {
        Logger.Error(ex, CStringifier.Stringify(-2090567045), new object[1]
        {
          (object) browserPath
        });
      }
      return (object) null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnSubscriptionStatusChanged(object sender, ValueEventArgs<SubscriptionStatus> subscriptionStatus)
    {
      Logger.Trace((IFormatProvider) CultureInfo.InvariantCulture, CStringifier.Stringify(3406), (object) subscriptionStatus.Value);
      // Refreshes the network change manager state on every status change, before any upsell is
      // chosen.
      this.UpdateNetworkChangeManagerEnabledState();
      SubscriptionStatus subscriptionStatus1 = subscriptionStatus.Value;
      // Anonymous status is checked first; an anonymous user never reaches the package check.
      if (subscriptionStatus1.IsAnonymous)
      {
        Logger.Trace(CStringifier.Stringify(3502));
        this._upsellRequestsManager.TryRequestUpsell(UpsellRequest.AnonymousPaidUser);
      }
      else if (!subscriptionStatus1.Packages.Where<Package>((Func<Package, bool>) (_ => _.Code == CStringifier.Stringify(-2090566843))).Any<Package>((Func<Package, bool>) (_ => _.Subscription == CStringifier.Stringify(-2090566750))))
      {
        // Chosen when no package with the given code carries the given subscription value,
        // including when there are no packages at all.
        Logger.Trace(CStringifier.Stringify(3606));
        this._upsellRequestsManager.TryRequestUpsell(UpsellRequest.TrialTemporaryUser);
      }
      else
        Logger.Trace(CStringifier.Stringify(3756));
    }

    /// <summary>
    /// Base for scopes that report an async operation's end to the calling client through
    /// IManagementEvents.
    /// </summary>
    private abstract class AsyncOperationScope
    {
      protected static readonly ManagementOperationStatus CompletedStatus;
      protected readonly IManagementEvents Callback;

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected AsyncOperationScope()
      {
        // Reads OperationContext.Current, so a scope must be created on a thread serving a WCF
        // call that has a callback channel.
        Callback = OperationContext.Current.GetCallbackChannel<IManagementEvents>();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static AsyncOperationScope<object> Begin()
      {
        return new AsyncOperationScope<object>();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static AsyncOperationScope<TResult> Begin<TResult>()
      {
        return new AsyncOperationScope<TResult>();
      }

      /// <summary>
      /// Sets the result up front; it can still be replaced before the scope is disposed.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static AsyncOperationScope<TResult> Begin<TResult>(TResult result)
      {
        AsyncOperationScope<TResult> scope = new AsyncOperationScope<TResult>();
        scope.Result = result;
        return scope;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      static AsyncOperationScope()
      {
        // One shared status instance is sent for every completion.
        CompletedStatus = new ManagementOperationStatus();
      }
    }

    private sealed class AsyncOperationScope<TResult> : AsyncOperationScope, IDisposable
    {
      private TResult _result;

      /// <summary>
      /// Only the scope reads the result back, when it sends it in Dispose.
      /// </summary>
      public TResult Result
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private get { return _result; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { _result = value; }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Dispose()
      {
        // Disposing sends the completion status and the current result, which is default(TResult)
        // if it was never set.
        Callback.SafeOnAsyncOperationCompleted(CompletedStatus, (object) Result);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public AsyncOperationScope()
      {
      }
    }
	}
}
