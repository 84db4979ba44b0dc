using System;
using Foundation.Common.Networking;

namespace Foundation.Vpn
{
	/// <summary>
	/// The constructors that take the adapter's status; the message tells the status first.
	/// </summary>
	public partial class VpnAdapterException
	{
		public VpnAdapterException(NetworkAdapterStatus adapterStatus)
			: base(GetExceptionMessage(adapterStatus))
		{
			this.adapterStatus = adapterStatus;
		}

		public VpnAdapterException(NetworkAdapterStatus adapterStatus, string message)
			: base(GetExceptionMessage(adapterStatus, message))
		{
			this.adapterStatus = adapterStatus;
		}

		public VpnAdapterException(NetworkAdapterStatus adapterStatus, string message, Exception innerException)
			: base(GetExceptionMessage(adapterStatus, message), innerException)
		{
			this.adapterStatus = adapterStatus;
		}
	}
}
