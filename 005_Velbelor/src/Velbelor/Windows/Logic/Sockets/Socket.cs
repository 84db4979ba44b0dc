using System.Net.Sockets;
using Foundation.Common;

namespace Velbelor.Windows.Logic.Sockets
{
    /// <summary>
    /// Holds the state of one send operation: the underlying socket, a preallocated send buffer and
    /// an IP string.
    /// </summary>
    internal sealed class Socket
    {
        private System.Net.Sockets.Socket _sender;
        private byte[] _sendData;

        private string _ip;

        public System.Net.Sockets.Socket Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        public int BufferSize
        {
            // Fixed size; a new instance allocates its send buffer with this length.
            get { return 1024; }
        }

        public byte[] SendData
        {
            get { return _sendData; }
            set { _sendData = value; }
        }

        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public Socket()
        {
            // The buffer exists from construction, so SendData is non-null until a caller replaces
            // it.
            SendData = new byte[BufferSize];
        }
    }
}
