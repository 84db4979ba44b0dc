/*
 * Bundles the settings for an IPC server: its name, the handler that answers incoming messages,
 * and how many listeners to run, which is one unless given.
 */
namespace Foundation.Common.Ipc;

public class IpcServerConfiguration
{
    private readonly string name;
    private readonly IIpcServerMessageHandler messageHandler;
    private readonly int listenersCount;

    public IpcServerConfiguration(string name, IIpcServerMessageHandler messageHandler, int listenersCount = 1)
    {
        this.name = name;
        MessageHandler = messageHandler;
        this.listenersCount = listenersCount;
    }

    public                     string                 Name    => name;
    /// <summary>
    /// The init accessor lets an object initializer replace the handler that the constructor set.
    /// </summary>
    public IIpcServerMessageHandler MessageHandler { get => messageHandler; init => messageHandler = value; }
    public                  int                 ListenersCount => listenersCount;
}
