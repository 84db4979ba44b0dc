/*
 * Times a TCP round trip to an endpoint: open a connection, send an empty payload, shut down and
 * disconnect, then return the elapsed time. Synchronous and asynchronous overloads take a host
 * string, an IPAddress or an IPEndPoint. They check their arguments, fill in port 80 and, for the
 * async overloads, a four-second timeout, then resolve strings to endpoints. All paths end in one
 * Send or SendAsync that does the work. That method gets its socket from an optional factory and,
 * once it is created, passes it to FinalizeSocket in a finally block.
 */
using Foundation.Annotations;
using NotNullAttribute = Foundation.Annotations.NotNullAttribute;
using Foundation.Common;
using Foundation.Extensions;
using NLog;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Foundation.Common.Networking
{
    public sealed class TcpPing
    {
        /// <summary>
        /// Zero-length payload shared by the synchronous and asynchronous sends, so no data bytes
        /// are written.
        /// </summary>
        private static readonly byte[] _emptyBuffer = new byte[0];
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used only by SendAsync overloads that take no timeout; the synchronous Send has no
        /// timeout of its own.
        /// </summary>
        private static readonly TimeSpan _defaultPyngTimeout = TimeSpan.FromSeconds(4);

        /// <summary>
        /// Null by default, in which case CreateSocket builds a plain TCP stream socket.
        /// </summary>
        private Func<Socket> _socketFactory;
        /// <summary>
        /// Null by default, in which case FinalizeSocket calls Close before Dispose.
        /// </summary>
        private Action<Socket> _socketFinalizer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Send([Coalesce][NotNull] string host)
        {
            Check.NotEmpty(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), host);

            // A host with no port is pinged on port 80.
            return Send(host, 80);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Send([Coalesce][NotNull] string host, int port)
        {
            Check.NotEmpty(host, nameof(host));

            // Port 0 through 65535 is accepted, so a port of 70000 or -1 throws here before any
            // lookup or socket work.
            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, port);

            // Resolution runs before the try block, so an unknown host surfaces as
            // ArgumentException rather than TcpPingException.
            var endPoint = GetIPEndPoint(host, port);

            return Send(endPoint);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Send([NotNull] IPAddress host)
        {
            Check.NotNull(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), host);

            return Send(host, 80);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Send([NotNull] IPAddress host, int port)
        {
            Check.NotNull(host, nameof(host));

            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, port);

            var endPoint = new IPEndPoint(host, port);

            return Send(endPoint);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Send([NotNull] IPEndPoint endPoint)
        {
            Check.NotNull(endPoint, nameof(endPoint));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), endPoint);

            // Created outside the try, so a throwing factory is neither wrapped nor followed by
            // FinalizeSocket.
            var sock = CreateSocket();

            try
            {
                // Started after socket creation, so the measured time covers connect, send,
                // shutdown and disconnect only.
                var sw = ValueStopwatch.StartNew();

                sock.Connect(endPoint);
                sock.Send(_emptyBuffer, 0, _emptyBuffer.Length, SocketFlags.None);
                sock.Shutdown(SocketShutdown.Both);
                sock.Disconnect(false);

                var elapsed = sw.Elapsed;

                _logger.Info(
                    CultureInfo.InvariantCulture,
                    "{type}: Pinged {EndPoint} in {TIME}ms",
                    nameof(TcpPing),
                    endPoint,
                    elapsed.TotalMilliseconds);

                return elapsed;
            }
            catch (Exception ex)
            {
                // Any failure in the exchange is logged and rethrown as TcpPingException with the
                // original exception as its inner exception.
                var message = string.Format(CultureInfo.InvariantCulture, "Ping to {0} failed", endPoint);

                _logger.Error(ex, CultureInfo.InvariantCulture, "{type}: {message}", nameof(TcpPing), message);

                throw new TcpPingException(message, ex);
            }
            finally
            {
                // Runs on both the success and failure paths, after the return value or exception
                // is already determined.
                FinalizeSocket(sock);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([Coalesce][NotNull] string host)
        {
            Check.NotEmpty(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), host);

            // Forwards to the string, port and timeout overload with port 80 and the default
            // timeout.
            return await SendAsync(host, 80, _defaultPyngTimeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([Coalesce][NotNull] string host, TimeSpan timeout)
        {
            Check.NotEmpty(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, timeout);

            return await SendAsync(host, 80, timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([Coalesce][NotNull] string host, int port)
        {
            Check.NotEmpty(host, nameof(host));

            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, port);

            return await SendAsync(host, port, _defaultPyngTimeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([Coalesce][NotNull] string host, int port, TimeSpan timeout)
        {
            Check.NotEmpty(host, nameof(host));

            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(
                CultureInfo.InvariantCulture,
                "{type}: {host}:{port}, {timeout}",
                nameof(TcpPing),
                host,
                port,
                timeout);

            // The lookup is awaited before the timeout race starts, so name resolution time does
            // not count against the timeout.
            var endPoint = await GetIPEndPointAsync(host, port);

            return await SendAsync(endPoint, timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPAddress host)
        {
            Check.NotNull(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), host);

            return await SendAsync(host, 80, _defaultPyngTimeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPAddress host, TimeSpan timeout)
        {
            Check.NotNull(host, nameof(host));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, timeout);

            return await SendAsync(host, 80, timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPAddress host, int port)
        {
            Check.NotNull(host, nameof(host));

            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}:{port}", nameof(TcpPing), host, port);

            return await SendAsync(host, port, _defaultPyngTimeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPAddress host, int port, TimeSpan timeout)
        {
            Check.NotNull(host, nameof(host));

            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(port), port, "Invalid TCP port.");
            }

            _logger.Trace(
                CultureInfo.InvariantCulture,
                "{type}: {host}:{port}, {timeout}",
                nameof(TcpPing),
                host,
                port,
                timeout);

            var endPoint = new IPEndPoint(host, port);

            return await SendAsync(endPoint, timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPEndPoint endPoint)
        {
            Check.NotNull(endPoint, nameof(endPoint));

            _logger.Trace(CultureInfo.InvariantCulture, "{type}: {host}", nameof(TcpPing), endPoint);

            return await SendAsync(endPoint, _defaultPyngTimeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TimeSpan> SendAsync([NotNull] IPEndPoint endPoint, TimeSpan timeout)
        {
            Check.NotNull(endPoint, nameof(endPoint));

            _logger.Trace(
                CultureInfo.InvariantCulture,
                "{type}: {endPoint}, {timeout}",
                nameof(TcpPing),
                endPoint,
                timeout);

            // Socket creation sits outside the try, as in the synchronous Send.
            var sock = CreateSocket();
            // Declared outside the try so the timeout path after the finally block can still reach
            // the pending task and the measured time.
            Task connectTask;
            TimeSpan elapsed;

            try
            {
                var sw = ValueStopwatch.StartNew();

                // Starts the whole exchange (connect, empty send, shutdown, disconnect) as one
                // task, so the timeout bounds all of it, not just the connect.
                connectTask = ConnectAsync(sock, endPoint);

                // Races the exchange against a delay; whichever finishes first decides between the
                // result path and the timeout path.
                var completed = await Task.WhenAny(
                    connectTask,
                    Task.Delay(timeout));

                // On the timeout path this is roughly the timeout itself, for example about 4000
                // ms with the default.
                elapsed = sw.Elapsed;

                if (completed == connectTask)
                {
                    // A faulted or canceled exchange counts as finished first, so awaiting it
                    // rethrows the error and the catch block wraps it as TcpPingException.
                    if (connectTask.Status != TaskStatus.RanToCompletion)
                    {
                        await connectTask;
                    }

                    _logger.Info(
                        CultureInfo.InvariantCulture,
                        "{type}: Pinged {EndPoint} in {TIME}ms",
                        nameof(TcpPing),
                        endPoint,
                        elapsed.TotalMilliseconds);

                    return elapsed;
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Ping to {0} failed", endPoint);

                _logger.Error(ex, CultureInfo.InvariantCulture, "{type}: {message}", nameof(TcpPing), message);

                throw new TcpPingException(message, ex);
            }
            finally
            {
                // On a timeout the socket is closed while the exchange is still pending, which
                // typically makes that task end with an error.
                FinalizeSocket(sock);
            }

            // Reached only when the delay won, because success returns inside the try and errors
            // leave through the catch.
            var errorMessage = string.Format(
                CultureInfo.InvariantCulture,
                "Operation timed-out when attempting to ping {0} within {1} milliseconds.",
                endPoint,
                elapsed.TotalMilliseconds);

            _logger.Info(CultureInfo.InvariantCulture, "{type}: {message}", nameof(TcpPing), errorMessage);

            // Fire-and-forget: the abandoned task is awaited in the background so its later
            // exception is observed and logged instead of going unobserved.
            HandleTimeoutTask(connectTask, endPoint);

            // Thrown outside the try, so a timeout reaches the caller as TimeoutException rather
            // than TcpPingException.
            throw new TimeoutException(errorMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IPEndPoint GetIPEndPoint([Coalesce][NotNull] string host, int port)
        {
            if (IPAddress.TryParse(host, out var ip))
            {
                return new IPEndPoint(ip, port);
            }

            // A null lookup result falls through to the ArgumentException below.
            ip = host.GetHostIPAddress();
            if (ip != null)
            {
                return new IPEndPoint(ip, port);
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown host {0}:{1}", host, port));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async ValueTask<IPEndPoint> GetIPEndPointAsync([Coalesce][NotNull] string host, int port)
        {
            // Same order as GetIPEndPoint: literal parse first, then an awaited lookup, then
            // ArgumentException when nothing is found.
            if (IPAddress.TryParse(host, out var ip))
            {
                return new IPEndPoint(ip, port);
            }

            ip = await host.GetHostIPAddressAsync();
            if (ip != null)
            {
                return new IPEndPoint(ip, port);
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown host {0}:{1}", host, port));
        }

        /// <summary>
        /// The caller owns the returned socket; every caller passes it to FinalizeSocket. If the
        /// factory is unset or returns null, a default TCP stream socket is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "CreateSocket")]
        private Socket CreateSocket()
            => _socketFactory?.Invoke() ?? new Socket(SocketType.Stream, ProtocolType.Tcp);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinalizeSocket([NotNull] Socket socket)
        {
            try
            {
                if (_socketFinalizer != null)
                {
                    _socketFinalizer.Invoke(socket);
                }
                else
                {
                    socket.Close();
                }

                socket.Dispose();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "TcpPing: {message}", new object[] { "Failed to close socket" });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task ConnectAsync([NotNull] Socket sock, [NotNull] IPEndPoint address)
        {
            await sock.ConnectAsync(address);

            await sock.SendAsync(_emptyBuffer, 0, _emptyBuffer.Length);

            // Shutdown is synchronous and must come after the send and before the disconnect,
            // matching the synchronous path.
            sock.Shutdown(SocketShutdown.Both);

            await sock.DisconnectAsync(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async void HandleTimeoutTask([NotNull] Task task, IPEndPoint endPoint)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{type}: Timed-out ping to {endPoint} failed", new object[] { nameof(TcpPing), endPoint });
            }
        }

        /// <summary>
        /// Gets or sets the function used to create a socket used for pinging.
        /// </summary>
        /// <value>
        /// The target function.
        /// </value>
        public Func<Socket> SocketFactory { get => _socketFactory; set => _socketFactory = value; }

        /// <summary>
        /// Gets or sets the action used to clear the socket after pinging.
        /// </summary>
        /// <value>
        /// The target action.
        /// </value>
        public Action<Socket> SocketFinalizer { get => _socketFinalizer; set => _socketFinalizer = value; }
    }
}
