using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
	/// <summary>
	/// A VPN operation failed: the engine reported an error or could not be driven, or the
	/// connection was lost while connecting.
	/// </summary>
	[Serializable]
	public class VpnException : Exception
	{
		public VpnException()
		{
		}

		public VpnException(string message)
			: base(message)
		{
		}

		public VpnException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected VpnException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
