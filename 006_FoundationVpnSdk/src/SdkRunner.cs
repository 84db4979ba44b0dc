/*
 * Starts, resumes or waits for the Windows service named by Constants.ServiceName, and keeps one
 * terminator bound to the process the service currently runs in. Every public path takes the same
 * AsyncLock, so EnsureRunningAsync and the two dispose methods never interleave, and
 * EnsureRunningAsync throws ObjectDisposedException after disposal. EnsureRunningAsync brings the
 * service to Running through EnsureServiceStarted, then RegisterTerminatorAsync reads the
 * service's process id and builds a terminator through the factory only when that id differs from
 * the current one. DisposeInternalAsync releases the terminator and unloads its lifetime strategy.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Composition;
using Foundation.Composition.Lifetimes;
using Foundation.Interop.Service;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;

namespace Foundation.Vpn.Sdk;

internal class SdkRunner : ISdkRunner
{
    private readonly ILogger _logger;
    private readonly IFactory<ISdkServiceTerminator> _serviceTerminatorFactory;
    /// <summary>
    /// AsyncLock is not re-entrant, so the private helpers called under it never take it again.
    /// </summary>
    private readonly AsyncLock _lock = new();

    private bool _isDisposed;

    /// <summary>
    /// Set together with the lifetime strategy below when a terminator is created, and both are
    /// cleared together in DisposeInternalAsync.
    /// </summary>
    private ISdkServiceTerminator? _currentServiceTerminator;
    private ExplicitLifetimeStrategy<ISdkServiceTerminator>? _currentServiceTerminatorLifetimeStrategy;

    public SdkRunner(ILogger<SdkRunner> logger, IFactory<ISdkServiceTerminator> serviceTerminatorFactory)
    {
        Check.NotNull(logger, nameof(logger));
        Check.NotNull(serviceTerminatorFactory, nameof(serviceTerminatorFactory));

        _logger = logger;
        _serviceTerminatorFactory = serviceTerminatorFactory;
    }

    public void Dispose()
    {
        using (_lock.Lock())
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // Blocks until the lifetime strategy has unloaded, so Dispose returns only after the
            // terminator is released.
            DisposeInternalAsync().GetAwaiter().GetResult();
        }
    }

    public async ValueTask DisposeAsync()
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            await DisposeInternalAsync().ConfigureAwait(false);
        }
    }

    public async Task EnsureRunningAsync()
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            ThrowIfDisposed();

            // Releasing a terminator stops the service by name, so one bound to a process that is no
            // longer the service's is released before the service is started.
            if (_currentServiceTerminator != null && !IsCurrentServiceProcess(Constants.ServiceName))
            {
                await DisposeInternalAsync().ConfigureAwait(false);
            }

            var serviceController = EnsureServiceStarted(Constants.ServiceName);
            try
            {
                await RegisterTerminatorAsync(serviceController).ConfigureAwait(false);
            }
            catch
            {
                // On failure the controller is disposed here, because no terminator has taken it.
                serviceController.Dispose();
                throw;
            }
        }
    }

    private ServiceController EnsureServiceStarted(string serviceName)
    {
        _logger.LogTrace("{Method}: {ServiceName}", nameof(EnsureServiceStarted), serviceName);

        var serviceController = new ServiceController(serviceName);

        try
        {
            try
            {
                // Each waiting branch allows up to 10 seconds to reach Running; a timeout surfaces
                // as System.ServiceProcess.TimeoutException and is wrapped below.
                switch (serviceController.Status)
                {
                    case ServiceControllerStatus.Running:
                        _logger.LogTrace("{ServiceName} is running.", serviceName);
                        break;

                    case ServiceControllerStatus.ContinuePending:
                    case ServiceControllerStatus.StartPending:
                        _logger.LogTrace("{ServiceName} is starting ({Status}).", serviceName, serviceController.Status);
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                        break;

                    case ServiceControllerStatus.PausePending:
                    case ServiceControllerStatus.Paused:
                        _logger.LogTrace("{ServiceName} is paused ({Status}). Resuming...", serviceName, serviceController.Status);
                        serviceController.Continue();
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                        break;

                    case ServiceControllerStatus.Stopped:
                    case ServiceControllerStatus.StopPending:
                        _logger.LogTrace("{ServiceName} is inactive ({Status}). Starting...", serviceName, serviceController.Status);
                        serviceController.Start();
                        serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                        break;

                    default:
                        // This exception is not one of the wrapped types, but the outer catch
                        // still disposes the controller before it propagates.
                        throw new NotImplementedException();
                }
            }
            catch (InvalidOperationException e)
            {
                // Joins the outer message and any inner message with one space and drops a null
                // inner message, so a missing inner exception adds no trailing text.
                var message = string.Join(" ", new[] {e.Message, e.InnerException?.Message}.Where(s => s != null));
                throw new VpnAdapterException(NetworkAdapterStatus.UnknownFailure, message, e);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new VpnAdapterException(NetworkAdapterStatus.UnknownFailure, e.Message, e);
            }
            catch (System.ServiceProcess.TimeoutException e)
            {
                throw new VpnAdapterException(NetworkAdapterStatus.UnknownFailure, e.Message, e);
            }
        }
        catch
        {
            // Runs for every exception, including the wrapped VpnAdapterException, so a controller
            // is never returned from a failed start.
            serviceController.Dispose();
            throw;
        }

        _logger.LogTrace("{ServiceName} is ready.", serviceName);

        return serviceController;
    }

    private async ValueTask RegisterTerminatorAsync(ServiceController serviceController)
    {
        var status = default(ServiceStatus);
        // A false result throws a Win32Exception built without arguments, which takes its code
        // from the last Win32 error.
        if (!ServiceUtility.QueryServiceStatus(serviceController.ServiceHandle, ref status))
        {
            throw new System.ComponentModel.Win32Exception();
        }

        var processId = status.ProcessId;

        // With no terminator the left side is null and never equals the id, so one is created. For
        // example, a terminator for process 1200 while the service now runs as 3400 is released
        // and replaced, and a matching id keeps the existing one.
        if (_currentServiceTerminator?.ProcessId != processId)
        {
            await DisposeInternalAsync().ConfigureAwait(false);

            // The assignment inside the argument stores the new strategy in the field while
            // passing it to the factory, so DisposeInternalAsync can unload it later.
            _currentServiceTerminator = _serviceTerminatorFactory.Create(
                    _currentServiceTerminatorLifetimeStrategy = new ExplicitLifetimeStrategy<ISdkServiceTerminator>(),
                    ExplicitDependency.From(new SdkServiceTerminateInfo(processId, serviceController)));
        }
    }

    /// <summary>
    /// Returns false when the status query fails, when the ids differ, or when opening the
    /// controller throws InvalidOperationException.
    /// </summary>
    private bool IsCurrentServiceProcess(string serviceName)
    {
        try
        {
            using var serviceController = new ServiceController(serviceName);
            var status = default(ServiceStatus);
            return ServiceUtility.QueryServiceStatus(serviceController.ServiceHandle, ref status)
                && _currentServiceTerminator?.ProcessId == status.ProcessId;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private void ThrowIfDisposed()
    {
        if (_isDisposed)
        {
            throw new ObjectDisposedException(GetType().FullName);
        }
    }

    /// <summary>
    /// Nulling both fields makes repeated calls no-ops and lets RegisterTerminatorAsync see that no
    /// terminator exists.
    /// </summary>
    private async Task DisposeInternalAsync()
    {
        if (_currentServiceTerminator != null)
        {
            _currentServiceTerminator.Dispose();
            _currentServiceTerminator = null;
        }

        if (_currentServiceTerminatorLifetimeStrategy != null)
        {
            await _currentServiceTerminatorLifetimeStrategy.UnloadAsync().ConfigureAwait(false);
            _currentServiceTerminatorLifetimeStrategy = null;
        }
    }
}
