/*
 * Pairs a NetworkAdapterStatus with the VpnException message. The string, inner-exception and
 * serialization constructors here set the status to None. The private helpers build a descriptive
 * prefix from a status for use in a message.
 */
using Foundation.Common.Networking;
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
	/// <summary>
	/// Exception thrown when there is a problem with VPN adapter.
	/// </summary>
	[Serializable]
	public partial class VpnAdapterException : VpnException
	{
		/// <summary>
		/// Read-only, so it is fixed once a constructor has run.
		/// </summary>
		private readonly NetworkAdapterStatus adapterStatus;

		/// <summary>
		/// Ctor
		/// </summary>
		public VpnAdapterException()
			: this(NetworkAdapterStatus.None)
		{
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="message">Message.</param>
		public VpnAdapterException(string message)
			: base(message)
		{
			this.adapterStatus = NetworkAdapterStatus.None;
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="innerException">Inner exception.</param>
		public VpnAdapterException(string message, Exception innerException)
			: base(message, innerException)
		{
			this.adapterStatus = NetworkAdapterStatus.None;
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Streaming context.</param>
		protected VpnAdapterException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The status is not read from info, so an instance created through this constructor
			// reports None.
			this.adapterStatus = NetworkAdapterStatus.None;
		}

		/// <summary>
		/// Gets adapter status.
		/// </summary>
		[DataMember]
		public NetworkAdapterStatus AdapterStatus => this.adapterStatus;

		/// <summary>
		/// Maps a status to a short phrase. Any status without a case, including None, keeps the
		/// default "unknown network adapter problem".
		/// </summary>
		private static string GetExceptionMessage(NetworkAdapterStatus status)
		{
			var result = "unknown network adapter problem";

			switch (status)
			{
				case NetworkAdapterStatus.Unavailable:
					result = "adapter is not ready or not available";
					break;

				case NetworkAdapterStatus.Connecting:
					result = "adapter is connecting";
					break;

				case NetworkAdapterStatus.Failure:
					result = "adapter interface has an error";
					break;

				case NetworkAdapterStatus.PermissionDenied:
					result = "user is denied to access some functionality on a device";
					break;

				case NetworkAdapterStatus.ConnectionLost:
					result = "connection to VPN server is lost";
					break;
			}

			return result;
		}

		private static string GetExceptionMessage(NetworkAdapterStatus status, string message)
		{
			// Rejects a null message before concatenation.
			Annotations.Check.NotNull(message, nameof(message));

			// For example, Failure with "timeout" gives "adapter interface has an error: timeout".
			return GetExceptionMessage(status) + ": " + message;
		}
	}
}
