using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Foundation.Common.Networking;
using Xunit;

namespace Velbelor.Tests.Networking
{
	public class TcpPingTests
	{
		[Fact]
		public async Task PingsListenerOnLoopbackAndReleasesSocket()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try
			{
				var finalized = 0;
				var ping = new TcpPing { SocketFinalizer = s => { finalized++; s.Close(); } };
				var endPoint = (IPEndPoint)listener.LocalEndpoint;

				var elapsed = await ping.SendAsync(endPoint, TimeSpan.FromSeconds(10));

				Assert.True(elapsed >= TimeSpan.Zero && elapsed < TimeSpan.FromSeconds(10));
				Assert.Equal(1, finalized);
			}
			finally
			{
				listener.Stop();
			}
		}

		[Fact]
		public void RefusedConnectionIsTcpPingException()
		{
			// Take a free port, then close it so nothing listens there.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var endPoint = (IPEndPoint)listener.LocalEndpoint;
			listener.Stop();

			var error = Assert.Throws<TcpPingException>(() => new TcpPing().Send(endPoint));
			Assert.IsAssignableFrom<SocketException>(error.InnerException);
			Assert.Throws<ArgumentOutOfRangeException>(() => new TcpPing().Send(IPAddress.Loopback, 70000));
		}
	}
}
