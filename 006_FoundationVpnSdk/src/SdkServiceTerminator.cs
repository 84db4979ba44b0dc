/*
 * Assigns the service's process to a job object created with KillProcessesOnClose, and on disposal
 * stops the service, then disposes that job object. The constructor looks up the process by the id
 * in SdkServiceTerminateInfo and adds it to the job. Dispose runs once under a plain lock: it asks
 * the service controller to stop, waits up to two minutes for Stopped, and disposes the job object
 * last.
 */
using System;
using System.ServiceProcess;
using Foundation.Annotations;
using Foundation.Common.Interop;
using Foundation.Common.Process;
using Microsoft.Extensions.Logging;

namespace Foundation.Vpn.Sdk;

internal class SdkServiceTerminator : ISdkServiceTerminator
{
    private readonly ILogger _logger;
    private readonly JobObjectWaitHandle _jobObject;
    private readonly SdkServiceTerminateInfo _serviceTerminateInfo;
    private readonly object _lock = new();

    private bool _isDisposed;

    public SdkServiceTerminator(ILogger<SdkServiceTerminator> logger, IProcessManager processManager, SdkServiceTerminateInfo serviceTerminateInfo)
    {
        Check.NotNull(logger, nameof(logger));
        Check.NotNull(processManager, nameof(processManager));
        Check.NotNull(serviceTerminateInfo, nameof(serviceTerminateInfo));

        _logger = logger;
        _serviceTerminateInfo = serviceTerminateInfo;

        // The process object is needed only for the handle passed to the job and is disposed right
        // after the assignment.
        using (var process = processManager.GetProcessById(ProcessId, nameof(ProcessId)))
        {
            _jobObject = JobObjectWaitHandle.Create().KillProcessesOnClose();
            _jobObject.AssignProcess(ProcessHandle.FromHandle(process.Handle));
        }
    }

    public int ProcessId => _serviceTerminateInfo.ProcessId;

    public void Dispose()
    {
        lock (_lock)
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            DisposeServiceController();

            _jobObject.Dispose();
        }
    }

    private void DisposeServiceController()
    {
        // Only InvalidOperationException and Win32Exception from Stop are caught; they are logged
        // as a warning and the wait is skipped.
        bool serviceStopped = false;
        try
        {
            _serviceTerminateInfo.ServiceController.Stop();
            serviceStopped = true;
        }
        catch (Exception e) when (e is InvalidOperationException || e is System.ComponentModel.Win32Exception)
        {
            _logger.LogWarning(e, "Failed to stop service.");
        }

        if (serviceStopped)
        {
            // A timeout is logged rather than thrown, so Dispose still goes on to dispose the job
            // object.
            var timeout = TimeSpan.FromMinutes(2);
            try
            {
                _serviceTerminateInfo.ServiceController.WaitForStatus(
                    ServiceControllerStatus.Stopped,
                    timeout);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                _logger.LogError("Service did not stop within the timeout {Timeout}", timeout);
            }
        }
    }
}
