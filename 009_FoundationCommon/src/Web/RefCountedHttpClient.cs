/*
 * HttpClient whose lifetime is shared through reference counting and which records the remote IP
 * endpoint of connections its ServicePoint binds. Creating the client counts as the first
 * reference. AddRef and Release change the count, and the Release that reaches zero disposes the
 * client, which completes the Disposing task. The constructor appends a callback to the
 * ServicePoint's bind delegate chain, and Dispose removes it. The callback stores the endpoint on
 * the client and on any ResponseMetadata placed in the logical call context by AttachMetadata,
 * which FreeMetadata clears.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;
using JetBrains.Annotations;
using NLog;
using Void = Foundation.Common.Threading.Void;

namespace Foundation.Common.Web
{
	internal sealed class RefCountedHttpClient : HttpClient
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Continuations run asynchronously, so code awaiting Disposing does not run inline inside
		/// Dispose.
		/// </summary>
		private readonly TaskCompletionSource<Void> _disposingTcs = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);

		private int _refCounter = 1;

		/// <summary>
		/// Fallback addresses per base address, tried when a request fails to connect; none by default.
		/// </summary>
		public IDictionary<Uri, IPAddress[]> DnsResolvers { get; } = new Dictionary<Uri, IPAddress[]>();

		private IPEndPoint _remoteEndPoint;
	
		private readonly ServicePoint _servicePoint;

		public RefCountedHttpClient(
			[NotNull] ServicePoint servicePoint,
			[CanBeNull] HttpMessageHandler handler,
			bool disposeHandler)
			: base(handler, disposeHandler)
		{
			_servicePoint = Check.NotNull(servicePoint, nameof(servicePoint));

			// We use a BindIPEndPoint delegate to retrieve the remote IP address of the server to be able
			// to store it in our logs.
			lock (ServicePoint)
			{
				// The lock keeps the read-combine-write of the shared delegate chain from
				// interleaving with other clients on the same ServicePoint.
				_ = ServicePoint.BindIPEndPointDelegate = Delegate.Combine(
					ServicePoint.BindIPEndPointDelegate,
					new BindIPEndPoint(BindIPEndPointDelegate)) as BindIPEndPoint;
			}
		}

		public IPEndPoint RemoteEndPoint
		{
			get
			{
				return _remoteEndPoint;
			}
			private set
			{
				_remoteEndPoint = value;
			}
		}

		internal Task Disposing
		{
			get { return _disposingTcs.Task; }
		}

		private ServicePoint ServicePoint
		{
			get { return _servicePoint; }
		}

		internal static void AttachMetadata(ResponseMetadata metadata)
		{
			// The logical call context flows with the current logical flow, so the bind callback
			// can find this metadata when it runs within that flow.
			System.Runtime.Remoting.Messaging.CallContext.LogicalSetData("responseMetadata", metadata);
		}

		internal static void FreeMetadata()
		{
			System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot("responseMetadata");
		}

		public override string ToString()
		{
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				"{0}: {1}, {2}",
				nameof(RefCountedHttpClient),
				this.GetHashCode(),
				BaseAddress.OriginalString);
		}

		public int AddRef()
		{
			var cnt = System.Threading.Interlocked.Increment(ref _refCounter);
			return cnt;
		}

		public void Release()
		{
			var cnt = System.Threading.Interlocked.Decrement(ref _refCounter);
			if (cnt == 0)
			{
				this.Dispose(true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (ServicePoint)
				{
					// Delegate removal matches by target and method, so a new delegate for this
					// instance removes the one added in the constructor.
					_ = ServicePoint.BindIPEndPointDelegate = Delegate.Remove(
						ServicePoint.BindIPEndPointDelegate,
						new BindIPEndPoint(BindIPEndPointDelegate)) as BindIPEndPoint;
				}

				_disposingTcs.SetResult(default(Void));
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Every client registered on the same ServicePoint runs its own callback each time that
		/// ServicePoint binds a connection.
		/// </summary>
		internal IPEndPoint BindIPEndPointDelegate(ServicePoint servicePoint, IPEndPoint remote, int retryCount)
		{
			Logger.Info(System.Globalization.CultureInfo.InvariantCulture, "{0} BindIPEndPointDelegate, servicePoint:{1} remoteEndPoint:{2} retryCount:{3}", this, servicePoint.Address, remote, retryCount);

			RemoteEndPoint = remote;
			var metaData = System.Runtime.Remoting.Messaging.CallContext.LogicalGetData("responseMetadata") as ResponseMetadata;
			if (metaData != null)
			{
				metaData.RemoteEndPoint = remote;
			}
			// Returning null leaves the choice of local endpoint to the default binding.
			return null;
		}
	}
}
