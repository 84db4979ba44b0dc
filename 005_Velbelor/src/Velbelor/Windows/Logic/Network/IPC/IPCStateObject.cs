/*
 * Per-connection state for asynchronous socket reads: the socket, a fixed 1024-byte receive buffer
 * allocated once at construction, and the text gathered so far.
 */
using System.Net.Sockets;

namespace Velbelor.Windows.Logic.Network.IPC
{
    internal sealed class IPCStateObject
    {
      internal Socket WorkSocket { get; set; }
      internal int BufferSize { get { return 1024; } }
      internal byte[] Buffer { get; set; }
      internal string Data { get; set; }

      internal IPCStateObject()
      {
        this.Buffer = new byte[BufferSize];
      }
    }
}
