namespace Foundation.Common.Networking;

#region Using Directives

using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Foundation.Annotations;
#endregion

public static class SocketExtensions
{

#region Instance Methods

/// <summary>
/// Wraps the APM connect in an awaitable task; a null endPoint is passed through to the socket
/// unchecked.
/// </summary>
public static async Task ConnectAsync(this Socket socket, IPEndPoint endPoint)
{
    Check.NotNull(socket, nameof(socket));

    // convert the BeginConnect/EndConnect pair to a Task that other async methods can use
    await Task.Factory.FromAsync(socket.BeginConnect,
        socket.EndConnect,
        endPoint,
        null).ConfigureAwait(false);
}

public static async Task DisconnectAsync(this Socket socket,
                                         bool reuseSocket)
{
    Check.NotNull(socket, nameof(socket));

    // convert the BeginDisconnect/EndDisconnect pair to a Task that other async methods
    // can use
    await Task.Factory.FromAsync(socket.BeginDisconnect,
        socket.EndDisconnect,
        reuseSocket,
        null);
}

public static async Task<int> ReceiveAsync(this Socket socket,
                                           byte[] buffer,
                                           int offset,
                                           int count)
{
    Check.NotNull(socket, nameof(socket));

    // check the buffer, the offset and the count
    Check.NotNull(buffer, nameof(buffer));
    // The offset may equal buffer.Length, which then forces count to zero.
    Check.InRange(ref offset, 0, buffer.Length, nameof(offset));
    // Count is limited to the bytes left after offset; with a 10-byte buffer and offset 4, count
    // may be at most 6.
    Check.InRange(ref count, 0, buffer.Length - offset, nameof(count));

    // convert the BeginReceive/EndReceive pair to a Task that other async methods can use
    var asyncResult = socket.BeginReceive(buffer,
        offset,
        count,
        SocketFlags.None,
        null,
        socket);
    // Unlike ConnectAsync this await keeps the caller's context, since ConfigureAwait is not
    // applied.
    return await Task.Factory.FromAsync<int>(asyncResult, socket.EndReceive);
}

public static async Task<int> SendAsync(this Socket socket,
                                        byte[] buffer,
                                        int offset,
                                        int count)
{
    Check.NotNull(socket, nameof(socket));

    // check the buffer, the offset and the count
    Check.NotNull(buffer, nameof(buffer));
    Check.InRange(ref offset, 0, buffer.Length, nameof(offset));
    Check.InRange(ref count, 0, buffer.Length - offset, nameof(count));

    // convert the BeginSend/EndSend pair to a Task that other async methods can use
    var asyncResult = socket.BeginSend(buffer,
        offset,
        count,
        SocketFlags.None,
        null,
        socket);
    return await Task.Factory.FromAsync<int>(asyncResult, socket.EndSend);
}
#endregion
}
