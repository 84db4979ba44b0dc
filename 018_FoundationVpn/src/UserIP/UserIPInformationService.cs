/*
 * Holds the user's current IP information and keeps it in step with the VPN connection state. It
 * starts at a null record whose address is IPAddress.Any. A transit VPN state cancels any lookup
 * in flight and resets to that null record. Any other state, and Initialize, start a lookup
 * through one shared IPInformationRequest, so concurrent updates await the same fetch. The request
 * retries until the answer fits the current state, stores the result and raises
 * UserIPInformationChanged when the instance differs. The shared request is removed and disposed
 * after each update, so the next one starts fresh.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Composition;
using Foundation.Networking.Web;
using NLog;
using Polly;
using Void = Foundation.Common.Threading.Void;

namespace Foundation.Vpn.UserIP
{
  internal sealed class UserIPInformationService : IUserIPInformationService, IInitializable, IDisposable
  {
    private static readonly ILogger Logger;
    private static readonly IIPInformation DefaultIPInformation;
    private static readonly TimeSpan GetIPInformationTimeout;
    private readonly IVpnStateInfo _vpnStateInfo;
    private readonly IIPInformationService _ipInformationService;
    private readonly Object _appliedLocker;
    /// <summary>
    /// Only the single default Void key is used, so this holds at most one request at a time.
    /// </summary>
    private readonly ConcurrentDictionary<Void, IPInformationRequest> _ipInformationRequests;
    private IIPInformation _appliedIPInformation;


    public UserIPInformationService(
      IVpnStateInfo         vpnStateInfo,
      IIPInformationService ipInformationService)
    {
      Check.NotNull(vpnStateInfo,         nameof(vpnStateInfo));
      Check.NotNull(ipInformationService, nameof(ipInformationService));

      _vpnStateInfo       = vpnStateInfo;
      _ipInformationService = ipInformationService;
      _appliedLocker      = new Object();

      _vpnStateInfo.StateChanged += OnStateChangedAsync;

      _appliedIPInformation =
        DefaultIPInformation;
      _ipInformationRequests =
        new ConcurrentDictionary<Void, IPInformationRequest>();
    }


    public event ValueEventHandler<IIPInformation> UserIPInformationChanged;

    public IIPInformation UserIPInformation
    {
      get
      {
        lock (_appliedLocker) {
          return _appliedIPInformation;
        }
      }

      // Listeners run outside the lock, so a handler that reads UserIPInformation cannot deadlock.
      // Only a different instance notifies, compared by reference.
      private set
      {
        Boolean notify;

        lock (_appliedLocker) {
          notify = !Object.ReferenceEquals(_appliedIPInformation, value);

          _appliedIPInformation = value;
        }

        if (notify) {
          UserIPInformationChanged
            ?.Invoke(this, new ValueEventArgs<IIPInformation>(value));
        }
      }
    }


    public void Initialize()
    {
      // Runs on the thread pool so Initialize returns without waiting for the network lookup.
      Task.Run(UpdateIPInformationAsync);
    }

    public void Dispose()
    {
      // Unsubscribing first stops a late state change from starting a request after the current
      // one is disposed.
      _vpnStateInfo.StateChanged -= OnStateChangedAsync;

      RemoveIPInformationRequest();
    }


    private void RemoveIPInformationRequest()
    {
      try {
        if (_ipInformationRequests.TryRemove(default, out var request)) {
          request.Dispose();
        }
      }
      catch (Exception exception) {
        Logger.Error(exception, "Removing IP information request");
      }
    }

    /// <summary>
    /// This is an async void event handler, so every exception is caught here; one that escaped
    /// could not be observed by the raiser.
    /// </summary>
    private async void OnStateChangedAsync(Object sender, ValueEventArgs<VpnState> args)
    {
      try {
        // Transit cancels the pending request, which makes the awaiting UpdateIPInformationAsync
        // end in OperationCanceledException.
        if (args.Value.IsTransit()) {
          RemoveIPInformationRequest();

          UserIPInformation = DefaultIPInformation;

          return;
        }

        await Task.Delay(100).ConfigureAwait(continueOnCapturedContext: false);

        await UpdateIPInformationAsync().ConfigureAwait(continueOnCapturedContext: false);
      }
      catch (Exception exception) {
        Logger.Error(exception, "Handling VPN state change");
      }
    }

    private async Task UpdateIPInformationAsync()
    {
      try {
        // GetOrAdd passes this as the factory argument, so the lambda captures nothing. A caller
        // arriving while a request exists joins it instead of starting another lookup.
        var ipInformation = await _ipInformationRequests
          .GetOrAdd(default, (_, owner) => new IPInformationRequest(owner), this)
          .GetIPInformationAsync()
          .ConfigureAwait(continueOnCapturedContext: false);

        Logger.Info(CultureInfo.InvariantCulture, "Updated {0}", ipInformation);

        UserIPInformation = ipInformation;
      }
      catch (OperationCanceledException) {
        Logger.Trace("Updating IP information from another call in progress");
      }
      catch (Exception exception) {
        Logger.Error(exception, "Updating IP information");
      }
      finally {
        // Clearing the request in every outcome means a later update does not reuse a result or
        // failure that has already completed.
        RemoveIPInformationRequest();
      }
    }


    static UserIPInformationService()
    {
      Logger               = LogManager.GetCurrentClassLogger();
      DefaultIPInformation = new NullIPInformation();
      GetIPInformationTimeout = TimeSpan.FromSeconds(3);
    }


    private sealed class IPInformationRequest : IDisposable
    {
      private readonly IIPInformationService     _ipInformationService;
      private readonly IVpnStateInfo             _vpnStateInfo;
      private readonly CancellationTokenSource   _cancellationTokenSource;
      private readonly IAsyncPolicy<IIPInformation> _retryPolicy;
      private readonly SemaphoreSlim             _semaphore;
      private readonly TaskCompletionSource<IIPInformation> _taskCompletionSource;


      /// <summary>
      /// Copies the owner's services so the request needs no reference back to the owner.
      /// </summary>
      public IPInformationRequest(UserIPInformationService owner)
      {
        _ipInformationService     = owner._ipInformationService;
        _vpnStateInfo             = owner._vpnStateInfo;
        _cancellationTokenSource  = new CancellationTokenSource();
        _retryPolicy              = CreateRetryPolicy();
        _semaphore                = new SemaphoreSlim(1, 1);
        // RunContinuationsAsynchronously keeps callers awaiting this task from running inline on
        // the thread that sets the result.
        _taskCompletionSource     = new TaskCompletionSource<IIPInformation>(TaskCreationOptions.RunContinuationsAsynchronously);
      }


      public async Task<IIPInformation> GetIPInformationAsync()
      {
        // A zero timeout never blocks. Only the first caller gets the semaphore, and the rest
        // await the shared completion source. The call throws if the request is already cancelled.
        if (!await _semaphore.WaitAsync(0, _cancellationTokenSource.Token)
              .ConfigureAwait(continueOnCapturedContext: false))
        {
          return await _taskCompletionSource.Task.ConfigureAwait(continueOnCapturedContext: false);
        }

        try {
          // Once a result, fault or cancellation has been recorded, later callers get that same
          // outcome without fetching again.
          if (_taskCompletionSource.Task.IsCompleted)
          {
            return await _taskCompletionSource.Task.ConfigureAwait(continueOnCapturedContext: false);
          }
          var ipInformation = await GetIPInformationAsync(_cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
          _taskCompletionSource.TrySetResult(ipInformation);
          return ipInformation;
        }
        catch (OperationCanceledException ex) {
          // Recording the outcome before rethrowing lets callers waiting on the completion source
          // see the same cancellation or fault.
          _taskCompletionSource.TrySetCanceled(ex.CancellationToken);
          throw;
        }
        catch (Exception ex){
          _taskCompletionSource.TrySetException(ex);
          throw;
        }finally {
          _semaphore.Release();
        }
      }

      public void Dispose()
      {
        // Cancelling first ends the retry loop, so the holder releases the semaphore. Wait then
        // blocks until that happens, so nothing is disposed while a fetch still uses it.
        _cancellationTokenSource.Cancel();
        _semaphore.Wait();
        _cancellationTokenSource.Dispose();
        _semaphore.Dispose();
      }


      /// <summary>
      /// The attempt number is ignored, so every retry waits the same 3 seconds: attempt 1, 2 and 3
      /// each wait 3 s.
      /// </summary>
      private static TimeSpan MedianFirstRetryDelay(int retryAttempt, Context context)
      {
        return GetIPInformationTimeout;
      }

      private static void OnRetry(DelegateResult<IIPInformation> result, int retryAttempt,
        TimeSpan delay, Context context)
      {
        if (!(context[nameof(RetryAttempt.Attempt)] is RetryAttempt attempt)) {
          Logger.Warn("Attempt is undefined");

          return;
        }

        // Records keep the stored value immutable, so a new RetryAttempt replaces the old one in
        // the context.
        context[nameof(RetryAttempt.Attempt)] = attempt with { Attempt = retryAttempt };

        if (result.Exception == null) {
          Logger.Trace(
            "Retrying {0}; attempt {1}, time out {2}",
            context.OperationKey, retryAttempt, delay
          );

          return;
        }

        Logger.Trace(result.Exception, "Retrying {0}; attempt {1}, time out {2}",
          context.OperationKey, retryAttempt, delay
        );
      }

      private IAsyncPolicy<IIPInformation> CreateRetryPolicy()
      {
        // && binds tighter than ||. A timeout-wrapped exception is retried, or any cancellation
        // not caused by this request's own token. Other exceptions propagate.
        return Policy
          .Handle<Exception>(
            exception =>
              exception.InnerException is TimeoutException ||
              exception        is OperationCanceledException &&
              !_cancellationTokenSource.IsCancellationRequested
          )
          .OrResult<IIPInformation>(
            ipInformation =>
            {
              var state = _vpnStateInfo.State;

              // The result is retried while the VPN is transit, when the service returned the
              // shared null instance (compared by reference), or when connected but the answer
              // reports not connected.
              return state.IsTransit() ||
                ipInformation == DefaultIPInformation ||
                state == VpnState.Connected && ipInformation.IsConnected == false;
            }
          )
          .WaitAndRetryForeverAsync(MedianFirstRetryDelay, OnRetry);
      }

      private async Task<IIPInformation> GetIPInformationAsync(
        CancellationToken cancellationToken)
      {
        Logger.Trace("GetIPInformationAsync Called");

        var context = new Context("GetIPInformationAsync") {
          [nameof(RetryAttempt.Attempt)] = new RetryAttempt(1)
        };
        // The attempt counter starts at 1, and OnRetry overwrites it with Polly's attempt number.
        return await _retryPolicy.ExecuteAsync(GetIPInformationAsync, context,
          cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
      }

      /// <summary>
      /// The context parameter is unused; this overload exists to match the delegate shape
      /// ExecuteAsync expects.
      /// </summary>
      private async Task<IIPInformation> GetIPInformationAsync(
        Context context,
        CancellationToken cancellationToken)
      {
        return await _ipInformationService.GetIPInformationAsync(cancellationToken)
          .ConfigureAwait(continueOnCapturedContext: false);
      }

      private sealed record RetryAttempt(Int32 Attempt);
    }


    private sealed record NullIPInformation : IIPInformation
    {
      /// <summary>
      /// Every other member stays null, and IsConnected is null rather than false.
      /// </summary>
      public IPAddress Address { get; } = IPAddress.Any;

      public Boolean?  IsConnected { get; }

      public String    InternetServiceProvider { get; }

      public String    CountryCode { get; }

      public String    CountryName { get; }

      public String    City { get; }
    }
  }
}
