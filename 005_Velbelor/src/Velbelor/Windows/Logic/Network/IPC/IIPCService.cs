/*
 * Declares socket-based messaging between a server and a client, plus enums for client actions and
 * server responses. ParseClientRequest turns an IPCActions value into a string, and
 * GetServiceResponseWithResponseString maps a string back to an IPCServerResponses value.
 */
namespace Velbelor.Windows.Logic.Network.IPC
{
    using System;
    using System.Net.Sockets;

    public interface IIPCService : IDisposable
    {
        void StartServer();
        void ConnectToServer();
        string SendClientSync(string dataToSend);
        void SendClient(string content);
        void ClientReceive();
        void CloseClient();
        void StartServerAccept();
        void SendServer(Socket handler, string content);
        string ParseServerResponse(IPCServerResponses response, string data);
        string ParseClientRequest(IPCActions action);
        IPCServerResponses GetServiceResponseWithResponseString(string data);
    }

    public enum IPCActions : int
    {
        Status = 1,
        Connect = 2,
        Disconnect = 3,
        SaveLog = 5,
        AddToStartup = 6,
        /// <summary>
        /// Unknown is 0, so a default-initialized IPCActions reads as Unknown.
        /// </summary>
        Unknown = 0
    }

    public enum IPCServerResponses : int
    {
        Disconnected = 1,
        Connecting = 2,
        Connected = 3,
        Error = 4,
        Resend = 5,
        OK = 0
    }
}
