/*
 * Contract that starts a server from a configuration and returns the running instance.
 */
namespace Foundation.Common.Ipc;

public interface IIpcServer
{
    IIpcServerInstance Start(IpcServerConfiguration configuration);
}
