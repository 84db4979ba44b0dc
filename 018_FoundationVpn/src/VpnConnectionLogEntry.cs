using System.Net;

namespace Foundation.Vpn
{
	/// <summary>
	/// One server address tried while connecting: host, address and port, its state and error.
	/// </summary>
	public record VpnConnectionLogEntry
	{
		public VpnConnectionLogEntry(string host, IPAddress address, int port, int state, int error)
		{
			Host = host;
			Address = address;
			Port = port;
			State = state;
			Error = error;
		}

		/// <summary>
		/// The engine's form: the host's error, then the address's state and its error detail.
		/// </summary>
		public VpnConnectionLogEntry(string host, int hostError, IPAddress address, int port, int state, int errorDetail)
			: this(host, address, port, state, hostError)
		{
			ErrorDetail = errorDetail;
		}

		public string Host { get; }
		public IPAddress Address { get; }
		public int Port { get; }
		public int State { get; }
		public int Error { get; }
		public int ErrorDetail { get; }
	}
}
