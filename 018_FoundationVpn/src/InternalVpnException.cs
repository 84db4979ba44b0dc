using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.Common
{
	/// <summary>
	/// The VPN engine could not be driven: it did not start, did not answer or went away.
	/// </summary>
	[Serializable]
	public class InternalVpnException : VpnException
	{
		public InternalVpnException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected InternalVpnException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
