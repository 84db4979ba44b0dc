/*
 * Carries the service's process id and its open ServiceController from SdkRunner into the
 * terminator factory as an explicit dependency.
 */
using System.ServiceProcess;
using Foundation.Annotations;

namespace Foundation.Vpn.Sdk;

internal class SdkServiceTerminateInfo
{
    private readonly int _processId;
    private readonly ServiceController _serviceController;

    public SdkServiceTerminateInfo(int processId, ServiceController serviceController)
    {
        _processId = processId;
        _serviceController = serviceController;
    }

    public int ProcessId => _processId;

    public ServiceController ServiceController => _serviceController;
}
