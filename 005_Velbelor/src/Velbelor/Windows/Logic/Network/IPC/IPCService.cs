/*
 * Carries UTF-8 text requests and responses over TCP on the IPv4 loopback address, with a server
 * side and a client side in one class. StartServer binds to a port the OS picks, saves it through
 * SettingsService and posts one asynchronous accept. ReadCallback maps each accepted connection's
 * first read to an IPCActions value and raises OnServerDataReceived, and SendServer replies and
 * closes that connection. The client side uses the port read in the constructor, or the one
 * StartServer set, and expects ConnectToServer, then SendClient, then ClientReceive.
 * SendClientSync blocks through a whole exchange on its own socket, and messages are a header,
 * optionally followed by "|" and data.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Velbelor.Windows.Logic.Settings;
using System.Text;

namespace Velbelor.Windows.Logic.Network.IPC
{
    public sealed class IPCService : IIPCService, IDisposable
    {
        #region Delegates / Events

        /// <summary>
        /// The accepted socket is passed along so the handler can reply on that same connection
        /// through SendServer.
        /// </summary>
        public event IPCServerDataReceived OnServerDataReceived;
        /// <summary>
        /// Raised with the number of bytes sent, as a string.
        /// </summary>
        public event IPCDataExchangeEventArgs OnServerDataSent;
        public event IPCDataExchangeEventArgs OnClientDataSent;
        public event IPCDataExchangeEventArgs OnClientDataReceived;
        /// <summary>
        /// Raised as soon as BeginAccept is posted, before any connection arrives.
        /// </summary>
        public event Action OnServerStartedAcceptingConnections;
        /// <summary>
        /// Receives true when EndConnect succeeds and false when it throws.
        /// </summary>
        public event Action<bool> OnClientConnected;
        public delegate void IPCServerDataReceived(Socket handler, IPCActions action, string raw);
        public delegate void IPCDataExchangeEventArgs(string data);

        #endregion

        #region Members

        /// <summary>
        /// Starts at 55560, is replaced by the saved value in the constructor, and is replaced
        /// again by the OS-assigned port if StartServer runs.
        /// </summary>
        private int servicePort;
        private readonly SettingsService settingsService;

        private Socket _serverSocket;
        /// <summary>
        /// Shared by ConnectToServer, SendClient, ClientReceive and their callbacks, which read the
        /// field rather than a state object.
        /// </summary>
        private Socket _clientSocket;
        /// <summary>
        /// Replaced on every SendClientSync call.
        /// </summary>
        private Socket _clientSocketSynced;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <returns>void</returns>
        public IPCService()
        {
            this.servicePort = 55560;
            settingsService = new SettingsService();
            // The port is read once here; a port saved later by another instance is not seen
            // unless this instance is constructed again.
            this.servicePort = settingsService.ReadServicePort();
        }

        #endregion

        #region Server

        /// <summary>
        /// Start the TCP server
        /// </summary>
        /// <returns>void</returns>
        public void StartServer()
        {
            IPAddress ipAddress = IPAddress.Loopback;
            // Port 0 asks the OS for a free port, which the next lines read back from
            // LocalEndPoint.
            IPEndPoint localEndPoint = new IPEndPoint(ipAddress, 0);

            _serverSocket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            _serverSocket.Bind(localEndPoint);
            this.servicePort = ((IPEndPoint)_serverSocket.LocalEndPoint).Port;

            // Saving the real port lets client instances constructed afterwards find this server.
            settingsService.WriteServicePort(this.servicePort);

            // At most 10 pending connections are queued before accepts are taken.
            _serverSocket.Listen(10);

            StartServerAccept();
        }

        /// <summary>
        /// Start accepting incoming connections
        /// </summary>
        /// <returns>void</returns>
        public void StartServerAccept()
        {
            // Only one accept is posted and AcceptCallback does not post another, so each further
            // connection needs another call to this method.
            _serverSocket.BeginAccept(AcceptCallback, _serverSocket);

            OnServerStartedAcceptingConnections();
        }

        /// <summary>
        /// Send data back to the client
        /// </summary>
        /// <param name="handler">Handler (the client_socket)</param>
        /// <param name="content">Data</param>
        /// <returns>void</returns>
        public void SendServer(Socket handler, string content)
        {
            // No delimiter or length prefix is added; the peer sees the reply through a single
            // read.
            byte[] data = Encoding.UTF8.GetBytes(content);

            // The socket is the async state so SendCallback can finish the send and then close
            // this connection.
            handler.BeginSend(data,
                0,
                data.Length,
                SocketFlags.None,
                SendCallback,
                handler);
        }

        /// <summary>
        /// Callback for sending data (BeginSend)
        /// </summary>
        /// <param name="ar">Iasyncresult</param>
        /// <returns>void</returns>
        private void SendCallback(IAsyncResult ar)
        {
            Socket handler = null;

            try
            {
                handler = (Socket)ar.AsyncState;
                int sent = handler.EndSend(ar);

                OnServerDataSent(sent.ToString());
            }
            catch (Exception)
            {
                // The finally block still runs after this return, so the connection is closed even
                // when EndSend fails.
                return;
            }
            finally
            {
                // Closing after every reply makes each server connection carry exactly one request
                // and one response.
                if (handler != null)
                {
                    // End the conversation
                    handler.Shutdown(SocketShutdown.Both);
                    handler.Close();
                    handler.Dispose();
                }
            }
        }

        /// <summary>
        /// Accept the connection and read data asynchronously
        /// </summary>
        /// <param name="ar">IASyncResult</param>
        /// <returns>void</returns>
        private void AcceptCallback(IAsyncResult ar)
        {
            Socket handler = (Socket)ar.AsyncState;
            // An accept that fails with a socket error is dropped; no further accept is posted
            // here.
            Socket acceptedSocket;
            try
            {
                // EndAccept returns a new socket for the client; the listening socket stays bound.
                acceptedSocket = handler.EndAccept(ar);
            }
            catch (SocketException)
            {
                return;
            }

            // IPCState carries both the buffer and the socket, so ReadCallback can recover them
            // from AsyncState.
            IPCState state = new IPCState();
            state.workSocket = acceptedSocket;

            // One receive of up to IPCState.BufferSize bytes; a request longer than that, or split
            // across TCP segments, is seen only in part.
            acceptedSocket.BeginReceive(state.buffer,
                0,
                IPCState.BufferSize,
                SocketFlags.None,
                new AsyncCallback(ReadCallback),
                state);
        }

        /// <summary>
        /// Callback for receiving data (BeginReceive)
        /// </summary>
        /// <param name="ar">IASyncResult</param>
        /// <returns>void</returns>
        private void ReadCallback(IAsyncResult ar)
        {
            String content = string.Empty;

            // Retrieve the state object and the handler socket
            // Socket from the asynchronous state object
            IPCState state = (IPCState)ar.AsyncState;
            Socket handler = state.workSocket;

            // Read data from the client socket.
            int bytesRead;
            try
            {
                bytesRead = handler.EndReceive(ar);
            }
            catch (SocketException)
            {
                // A failed receive closes the connection without raising any event.
                handler.Close();
                return;
            }

            // Zero bytes means the peer shut down its side; nothing is raised and no reply is
            // sent.
            if (bytesRead > 0)
            {
                content = Encoding.UTF8.GetString(state.buffer, 0, bytesRead);

                // The raw text goes along with the mapped action so the handler can read the data
                // after "|".
                OnServerDataReceived(
                    handler,
                    MapActionWithRequest(content),
                    content);
            }
        }

        /// <summary>
        /// Map IPC action with request message
        /// </summary>
        /// <param name="dataReceived">String</param>
        /// <returns>IPCActions</returns>
        private IPCActions MapActionWithRequest(string dataReceived)
        {
            var dataToCompare = dataReceived;

            // For "connect|abc" only "connect" is compared; text without "|" is compared whole.
            if (dataReceived.Contains("|"))
            {
                dataToCompare = dataReceived.Split("|".ToCharArray())[0];
            }

            // Matching is exact and case-sensitive; any other header, including an empty one, maps
            // to Unknown.
            switch (dataToCompare)
            {
                case Constants.IPC_REQUEST_STATUS:
                    return IPCActions.Status;

                case Constants.IPC_REQUEST_CONNECT:
                    return IPCActions.Connect;

                case Constants.IPC_REQUEST_DISCONNECT:
                    return IPCActions.Disconnect;

                case Constants.IPC_REQUEST_SAVE_LOG:
                    return IPCActions.SaveLog;

                case Constants.IPC_REQUEST_ADD_TO_STARTUP:
                    return IPCActions.AddToStartup;

                default:
                    return IPCActions.Unknown;
            }
        }

        /// <summary>
        /// Parse server response
        /// </summary>
        /// <param name="response">Response Type</param>
        /// <param name="data">Additional Data (string)</param>
        /// <returns>Parsed Response</returns>
        public string ParseServerResponse(IPCServerResponses response, string data)
        {
            // Resend and any unlisted value both produce the Resend message.
            switch (response)
            {
                case IPCServerResponses.Disconnected:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_DISCONNECTED, data);

                case IPCServerResponses.Connecting:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_CONNECTING, data);

                case IPCServerResponses.Connected:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_CONNECTED, data);

                case IPCServerResponses.Error:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_ERROR, data);

                case IPCServerResponses.OK:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_OK, data);

                case IPCServerResponses.Resend:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_RESEND, data);

                default:
                    return GetMessageWithAdditionalData(Constants.RESPONSE_RESEND, data);
            }
        }

        /// <summary>
        /// Parse client request
        /// </summary>
        /// <param name="action">IPCAction</param>
        /// <returns>Request Type</returns>
        public string ParseClientRequest(IPCActions action)
        {
            // Gives the request header for each action that MapActionWithRequest recognises, so
            // both sides use the same strings.
            switch (action)
            {
                case IPCActions.Status:
                    return Constants.IPC_REQUEST_STATUS;

                case IPCActions.Connect:
                    return Constants.IPC_REQUEST_CONNECT;

                case IPCActions.Disconnect:
                    return Constants.IPC_REQUEST_DISCONNECT;

                case IPCActions.SaveLog:
                    return Constants.IPC_REQUEST_SAVE_LOG;

                case IPCActions.AddToStartup:
                    return Constants.IPC_REQUEST_ADD_TO_STARTUP;

                default:
                    return Constants.IPC_REQUEST_UNKNOWN_REQUEST_TYPE;
            }
        }

        /// <summary>
        /// Get message with additional data
        /// </summary>
        /// <param name="f">Header response</param>
        /// <param name="s">Additional data</param>
        /// <returns>Processed message</returns>
        private string GetMessageWithAdditionalData(string f, string s = "")
        {
            // Unify the message (all upper case)
            f = f.ToUpper();

            // Null, empty or whitespace data produces the header-only format.
            if (string.IsNullOrWhiteSpace(s))
            {
                return string.Format(Constants.SERVER_RESPONSE_FORMAT, f);
            }
            else
            {
                return string.Format(Constants.SERVER_RESPONSE_WITH_DATA_FORMAT, f, s);
            }
        }

        #endregion

        #region Client

        /// <summary>
        /// Connect to the server
        /// </summary>
        /// <returns>void</returns>
        public void ConnectToServer()
        {
            IPEndPoint server_endpoint = new IPEndPoint(IPAddress.Loopback, servicePort);
            // InterNetwork matches the IPv4 loopback endpoint above.
            _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // No state object is passed; ConnectCallback finishes the connect through the
            // _clientSocket field.
            _clientSocket.BeginConnect(
                server_endpoint,
                new AsyncCallback(ConnectCallback),
                null);
        }

        /// <summary>
        /// Connect callback (BeginConnect)
        /// </summary>
        /// <param name="ar">IASyncResult</param>
        /// <returns>void</returns>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // EndConnect throws when the connection failed, and the catch turns that into
                // OnClientConnected(false).
                _clientSocket.EndConnect(ar);
                OnClientConnected(true);
            }
            catch(Exception)
            {
                OnClientConnected(false);
            }
        }

        /// <summary>
        /// Send asynchronous request to the server
        /// </summary>
        /// <param name="content">Data</param>
        /// <returns>void</returns>
        public void SendClient(string content)
        {
            // Only checks that ConnectToServer created the socket, not that the connection has
            // completed.
            if (_clientSocket == null)
                throw new InvalidOperationException("Kliensz00k nincs inicázva");

            byte[] data = Encoding.UTF8.GetBytes(content);

            _clientSocket.BeginSend(data,
                0,
                data.Length,
                SocketFlags.None,
                SendCallbackClient,
                null);
        }

        /// <summary>
        /// Send callback (BeginSend)
        /// </summary>
        /// <param name="ar">IASyncResult</param>
        /// <returns>void</returns>
        private void SendCallbackClient(IAsyncResult ar)
        {
            // Complete sending the data to the remote device.
            try
            {
                // Any failure is swallowed, and OnClientDataSent is then not raised.
                int sent = _clientSocket.EndSend(ar);

                OnClientDataSent(sent.ToString());
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Posts one receive on the async client socket for the server's reply; errors while
        /// posting are ignored.
        /// </summary>
        public void ClientReceive()
        {
            try
            {
                IPCState state = new IPCState();
                state.workSocket = _clientSocket;
                _clientSocket.BeginReceive(state.buffer, 0, IPCState.BufferSize, SocketFlags.None,
                    new AsyncCallback(ClientReceiveCallback), state);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Completes the client's single read and raises OnClientDataReceived only when bytes
        /// arrived.
        /// </summary>
        private void ClientReceiveCallback(IAsyncResult ar)
        {
            try
            {
                IPCState state = (IPCState)ar.AsyncState;

                // Read data from the client socket.
                int bytesRead = _clientSocket.EndReceive(ar);

                string content = string.Empty;

                if (bytesRead > 0)
                {
                    // The reply is limited to IPCState.BufferSize bytes from this one read.
                    content = Encoding.UTF8.GetString(state.buffer, 0, bytesRead);

                    // The socket is closed before the event is raised, so the next exchange needs
                    // ConnectToServer again.
                    CloseClient();

                    OnClientDataReceived(content);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disconnect(false) leaves the socket unusable for a new connection; any exception, such
        /// as one from a null socket, is ignored.
        /// </summary>
        public void CloseClient()
        {
            try
            {
                _clientSocket.Disconnect(false);
                _clientSocket.Dispose();
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Close the services
        /// </summary>
        /// <returns>void</returns>
        public void Dispose()
        {
            // Only the asynchronous client socket is closed here; the listening socket and the
            // sync socket are not touched.
            try
            {
                CloseClient();

            }
            catch { }
        }

        #region Helper methods

        /// <summary>
        /// Get server response from response string (request)
        /// </summary>
        /// <param name="data">Request string</param>
        /// <returns>IPCServerResponses</returns>
        public IPCServerResponses GetServiceResponseWithResponseString(string data)
        {
            var dataReceived = data;

            // Same split as MapActionWithRequest: "connected|x" compares only "connected".
            if (data.Contains("|"))
            {
                dataReceived = data.Split("|".ToCharArray())[0];
            }

            // The header is lower-cased before matching, while GetMessageWithAdditionalData
            // upper-cases headers, so the case labels must be lower-case for a response built here
            // to map back.
            switch (dataReceived.ToLower())
            {
                case Constants.RESPONSE_DISCONNECTED:
                    return IPCServerResponses.Disconnected;

                case Constants.RESPONSE_CONNECTED:
                    return IPCServerResponses.Connected;

                case Constants.RESPONSE_CONNECTING:
                    return IPCServerResponses.Connecting;

                case Constants.RESPONSE_ERROR:
                    return IPCServerResponses.Error;

                case Constants.RESPONSE_OK:
                    return IPCServerResponses.OK;

                // An unrecognised header is treated as a request to resend.
                case Constants.RESPONSE_RESEND:
                default:
                    return IPCServerResponses.Resend;
            }
        }

        /// <summary>
        /// Special synchronous request that waits for the server response
        /// </summary>
        /// <param name="dataToSend">Request string</param>
        /// <returns></returns>
        public string SendClientSync(string dataToSend)
        {
            IPEndPoint server_endpoint = new IPEndPoint(IPAddress.Loopback, servicePort);
            // A new socket is created on each call; the previous field value is dropped.
            _clientSocketSynced = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                // Connect, Send and Receive all block; any failure goes to the catch below.
                _clientSocketSynced.Connect(server_endpoint);
                byte[] msg = Encoding.UTF8.GetBytes(dataToSend);

                _clientSocketSynced.Send(msg, 0, msg.Length, SocketFlags.None);

                // Replies longer than 2048 bytes are cut off, since only one Receive is made.
                byte[] buffer = new byte[2048];

                // Receive returns 0 when the server closes without replying, which yields an empty
                // string.
                int bytesReceived = _clientSocketSynced.Receive(buffer);

                _clientSocketSynced.Close();

                return Encoding.UTF8.GetString(buffer, 0, bytesReceived);
            }
            catch
            {
                if(_clientSocketSynced != null)
                {
                    _clientSocketSynced.Close();
                }

                // Failures come back as a formatted Error response instead of an exception, so
                // callers can pass the result to GetServiceResponseWithResponseString.
                return ParseServerResponse(IPCServerResponses.Error, string.Empty);
            }
        }

        #endregion
    }

}
