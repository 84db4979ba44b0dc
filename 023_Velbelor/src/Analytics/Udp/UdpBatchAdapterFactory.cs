/*
 * Supplies batch adapters for tracking channels by wrapping every stream, incoming or outgoing, in
 * a PackingBatchAdapter that keeps the same direction flag.
 */
using System.Net.Sockets;
using NLog;
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution.Channel;

namespace Analytics.Udp
{
	sealed class UdpBatchAdapterFactory: IBatchAdapterFactory {
		public IBatchAdapter CreateStreamAdapter(System.IO.Stream stream, bool outgoing)
		{
			return new PackingBatchAdapter(stream, outgoing);
		}
	}
}
