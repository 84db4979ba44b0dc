/*
 * Runs the service lifecycle. OnStart builds a management channel and a service host, and it may
 * queue a client app launch when the launch setting is on and the run is neither a first install
 * nor a first update. A one-slot semaphore makes host creation, client launches and host teardown
 * run one at a time. OnShutdown disposes the channel and closes the host at the same time, under a
 * timeout, then completes Stopped. OnStart must run first, because the other handlers use
 * managementChannel without a null check.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Threading;
using Calnoren.Common.Rpc;
using Calnoren.Common.Wcf;
using Calnoren.Service.Application;
using Calnoren.Service.Common;
using Calnoren.Service.Management;
using NLog;

namespace Calnoren.Service
{
    internal sealed class MainService
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger ();

        /// <summary>
        /// OnShutdown completes this with a result on success or with a TimeoutException on
        /// timeout, and Stopped exposes its task to waiters.
        /// </summary>
        readonly TaskCompletionSource<object> stopRequested = new TaskCompletionSource<object> ();
        /// <summary>
        /// Shared by OnStart, StartClientApp and StopServiceHost, so none of their guarded sections
        /// overlap.
        /// </summary>
        readonly SemaphoreSlim serviceHostLock = new SemaphoreSlim (1, 1);

        /// <summary>
        /// OnStart sets this and StopServiceHost clears it; StopServiceHost treats null as nothing
        /// to close.
        /// </summary>
        ICommunicationObject serviceHost;
        ManagementChannelImpl managementChannel;

        public MainService ()
        {
        }

        public void OnPipeStart ()
        {
            Logger.Trace (StaticString.Get (248));
        }

        public Task Stopped => stopRequested.Task;

        public void OnStart ()
        {
            Logger.Trace (StaticString.Get (270));

            // A blocking wait, because OnStart is synchronous; a launch queued below waits on this
            // lock until the finally releases it.
            serviceHostLock.Wait ();
            try
            {
                var channelEventsBehavior = new ChannelEventsBehavior ();

                managementChannel = new ManagementChannelImpl (channelEventsBehavior);
                // The same behavior object goes to the channel and to the host's endpoint
                // behaviors, which links the two.
                serviceHost = ServiceHostFactory.Create (managementChannel, new IEndpointBehavior[] { channelEventsBehavior });

                bool launchContext = managementChannel.GetGeneralSettings ().RunOnWindowsLaunch;

                // Auto-launch is skipped on a first install or a first update, even when the
                // setting is on.
                if (!FirstRunChecker.IsFirstInstall () &&
                    !FirstRunChecker.IsFirstUpdate () &&
                    launchContext)
                {
                    Task.Run (StartClientApp);
                }
            }
            catch (Exception ex)
            {
                Logger.Error (ex, StaticString.Get (284));
                // Rethrown after logging so the start fails; the finally still releases the lock.
                throw;
            }
            finally
            {
                serviceHostLock.Release ();
            }
        }

        async Task StartClientApp ()
        {
            Logger.Info (StaticString.Get (4900));

            // Taking the lock delays a launch queued during OnStart until host creation has
            // finished.
            await serviceHostLock.WaitAsync ();
            try
            {
                await ClientAppHelper.StartClientApp ();
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so a failed launch has no effect on the service.
                Logger.Error (ex, StaticString.Get (5016));
            }
            finally
            {
                serviceHostLock.Release ();
            }
        }

        async Task StopServiceHost ()
        {
            await ContextEx.SwitchToThreadPool ();

            Logger.Trace (StaticString.Get (5074));

            await serviceHostLock.WaitAsync ();

            if (serviceHost == null)
            {
                Logger.Warn (StaticString.Get (5096), StaticString.Get (5074));
                // Released here because this early return is outside the try whose finally
                // releases the lock on the other paths.
                serviceHostLock.Release ();
                return;
            }

            var stopwatch = ValueStopwatch.StartNew ();

            try
            {
                // Close gets 500 ms; if that runs out, the TimeoutException branch aborts the
                // host.
                await Task.Factory.FromAsync (serviceHost.BeginClose, serviceHost.EndClose, CommunicationAbortTimeout, null);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Error (ex, CultureInfo.InvariantCulture, StaticString.Get (5144));
            }
            catch (CommunicationException ex)
            {
                Logger.Error (ex, CultureInfo.InvariantCulture, StaticString.Get (5198));
                serviceHost.Abort ();
            }
            catch (System.TimeoutException ex)
            {
                Logger.Warn (ex, CultureInfo.InvariantCulture, StaticString.Get (5276), CommunicationAbortTimeout);
                serviceHost.Abort ();
            }
            catch (Exception ex)
            {
                Logger.Error (ex, CultureInfo.InvariantCulture, StaticString.Get (5198));
                serviceHost.Abort ();
            }
            finally
            {
                // Abort runs on every path, even after a clean close. The host is then disposed
                // and set to null, so a later call takes the null branch.
                serviceHost.Abort ();
                this.serviceHost.TryDispose ();
                this.serviceHost = null;

                Logger.Trace (StaticString.Get (5374), stopwatch.Elapsed);
                serviceHostLock.Release ();
            }
        }

        public async Task OnShutdown (TimeSpan timeout)
        {
            Logger.Trace (StaticString.Get (5426));

            var stopwatch = ValueStopwatch.StartNew ();

            // Channel disposal and host close are both started before either is awaited, so they
            // run at the same time.
            var disconectTask = managementChannel.DisposeAsync ().AsTask ();
            var serviceHostTask = StopServiceHost ();

            var allTasks = Task.WhenAll (disconectTask, serviceHostTask);

            // For example, with a 30 s timeout, if both tasks finish in 2 s, WhenAny returns
            // allTasks and Stopped succeeds. If either task runs past 30 s, the delay wins,
            // Stopped faults and the exception is thrown.
            if (await Task.WhenAny (allTasks, Task.Delay (timeout)) != allTasks)
            {
                var timeoutException = new System.TimeoutException (StaticString.Get (5438));
                stopRequested.SafeSetException (timeoutException);
                throw timeoutException;
            }

            Logger.Trace (StaticString.Get (5492), StaticString.Get (5426), stopwatch.Elapsed);

            stopRequested.TrySetResult (null);
        }

        public bool OnPowerEvent (PowerBroadcastStatus powerStatus)
        {
            Logger.Trace (CultureInfo.InvariantCulture, StaticString.Get (342), StaticString.Get (362), powerStatus);
            managementChannel.HandlePowerEvent (powerStatus);

            // Returns true on every call, whatever the channel does with the event.
            return true;
        }

        public void OnSessionConnect ()
        {
            Logger.Trace (StaticString.Get (398));

            // Unlike OnStart, a session connect checks only the launch setting and not the
            // first-run state.
            if (!managementChannel.GetGeneralSettings ().RunOnWindowsLaunch)
                return;

            Task.Run (StartClientApp);
        }

        public void OnCustomCommand (int command)
        {
            Logger.Trace (CultureInfo.InvariantCulture, StaticString.Get (342), StaticString.Get (438), command);

            // Only commands 128, 129 and 130 produce arguments, and 130 passes two. Any other code
            // gives null and is ignored.
            string[] arguments = command switch
            {
                129 => new[] { StaticString.Get (484) },
                128 => new[] { StaticString.Get (498) },
                130 => new[] { StaticString.Get (552), StaticString.Get (594) },
                _ => null
            };

            if (arguments == null)
                return;

            // Runs in the background so the handler returns at once; unlike StartClientApp, it
            // does not take the lock.
            Task.Run (
                () =>
                {
                    try
                    {
                        Logger.Info (StaticString.Get (5524), string.Join (StaticString.Get (4610), arguments));
                        ClientAppHelper.StartInUserSession (arguments);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error (ex, StaticString.Get (5606));
                    }
                });
        }

        /// <summary>
        /// Used as the close timeout and also written into the warning logged when it runs out.
        /// </summary>
        static readonly TimeSpan CommunicationAbortTimeout = TimeSpan.FromMilliseconds (500);
    }
}
