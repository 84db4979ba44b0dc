using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Vpn.Latency;
using Foundation.Vpn.Networking;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public class LatencyTests
	{
		private sealed class Parameters : ILatencyCheckerParametersInternal
		{
			public bool IsEnabled { get; set; }
			public int Pings { get; set; }
			public int WarmupPings { get; set; }
			public TimeSpan CheckInterval { get; set; } = Timeout.InfiniteTimeSpan;
			public event ValueEventHandler<bool> IsEnabledChanged { add { } remove { } }
			public event ValueEventHandler<TimeSpan> CheckIntervalChanged { add { } remove { } }
		}

		private sealed class Network : INetworkStateAwareness, ITunnelConnectionInfo
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged { add { } remove { } }
			public bool IsTrafficDiverted => true;
			public IPEndPoint ServerEndPoint { get; } = new IPEndPoint( IPAddress.Loopback, 443 );
			public IPAddress RemoteAddress => IPAddress.Loopback;
		}

		private sealed class Sockets : ISocketFactory
		{
			public int Created;
			public Socket CreateSocket() { Created++; return new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp ); }
			public void DestroySocket( Socket socket ) => socket.Dispose();
		}

		[Fact]
		public async Task NoMeasureWhileDisabledAndInfiniteWhenEveryProbeFails()
		{
			var parameters = new Parameters { IsEnabled = false, Pings = 2 };
			var network = new Network();
			var sockets = new Sockets();
			var checker = new LatencyChecker( parameters, network, network, sockets );
			await checker.UpdateLatency();
			Assert.Equal( TimeSpan.Zero, checker.Latency );
			Assert.Equal( 0, sockets.Created );

			// Nothing listens on the loopback server port: each probe is refused and retried, and
			// with no success the latency is infinite.
			parameters.IsEnabled = true;
			await checker.UpdateLatency();
			Assert.Equal( Timeout.InfiniteTimeSpan, checker.Latency );
			Assert.Equal( 2 * 4, sockets.Created );
			checker.Dispose();
		}
	}
}
