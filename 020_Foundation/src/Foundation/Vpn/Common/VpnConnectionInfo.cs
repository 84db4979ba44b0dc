/*
 * Holds the information for one VPN connection of a given protocol: its protocol name, options,
 * properties and underlying connection, with version, session id and initial log set by
 * subclasses. The final connection log is delivered once through a completion source. Callers
 * awaiting it get the initial log instead if the connection is exhausted or their token is
 * cancelled first. The proxy binder fills static delegate fields by resolving metadata tokens in
 * its own assembly's manifest module.
 */
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common
{
	public abstract class VpnConnectionInfo : IVpnConnectionInfo
	{
		private readonly TaskCompletionSource<VpnConnectionLog> _finalConnectionLogSource;

		private readonly IVpnConnection _connection;

		private readonly string _protocol;

		private readonly VpnOptions _options;

		private readonly VpnConnectionProperties _properties;

		private Version _versionInfo;

		private Guid _sessionId;

		private VpnConnectionLog _initialConnectionLog;

		public abstract bool UnifiedSd
		{
			get;
		}

		protected VpnConnectionInfo(string protocol, VpnOptions options, VpnConnectionProperties properties, IVpnConnection connection)
		{
			ProtectionRuntime.Loader.EnsureLoaded();
			ArgumentGuard.Check.NotNullOrEmpty(protocol, ResourceStrings.Table.Get(674));
			ArgumentGuard.Check.NotNull(options, ResourceStrings.Table.Get(694));
			ArgumentGuard.Check.NotNull(properties, ResourceStrings.Table.Get(712));
			ArgumentGuard.Check.NotNull(connection, ResourceStrings.Table.Get(736));
			_protocol = protocol;
			_options = options;
			_properties = properties;
			// Starts as Empty so the fallback in GatherFinalConnectionLog has a value before a
			// subclass assigns one.
			InitialConnectionLog = VpnConnectionLog.Empty;
			_connection = connection;
			_finalConnectionLogSource = new TaskCompletionSource<VpnConnectionLog>();
		}

		public string Protocol => _protocol;

		public VpnOptions Options => _options;

		public VpnConnectionProperties Properties => _properties;

		public Version VersionInfo
		{
			get
			{
				return _versionInfo;
			}
			protected set
			{
				_versionInfo = value;
			}
		}

		public Guid SessionId
		{
			get
			{
				return _sessionId;
			}
			protected set
			{
				_sessionId = value;
			}
		}

		public IConnectionConfiguration Configuration => _connection.Extensions.Find<IConnectionConfiguration>();

		public VpnConnectionLog InitialConnectionLog
		{
			get
			{
				return _initialConnectionLog;
			}
			protected set
			{
				_initialConnectionLog = value;
			}
		}

		public Task<VpnConnectionLog> GatherFinalConnectionLog(CancellationToken token)
		{
			// Races the final log against whichever comes first of exhaustion or cancellation. If
			// that side wins, the continuation reads InitialConnectionLog at that moment.
			// Cancellation therefore yields the initial log rather than a cancelled task.
			return Task.WhenAny(_finalConnectionLogSource.Task, Task.WhenAny(_connection.Exhausted, Foundation.Common.Threading.TaskServices.WhenCancelled(token)).ContinueWith((Task<Task> _) => InitialConnectionLog, TaskScheduler.Default)).Unwrap();
		}

		protected void OnFinalConnectionLogReady(VpnConnectionLog finalConnectionLog)
		{
			ArgumentGuard.Check.NotNull(finalConnectionLog, ResourceStrings.Table.Get(760));
			// SetResult throws on a second call, so a subclass may report the final log only once.
			_finalConnectionLogSource.SetResult(finalConnectionLog);
		}
	}
}
namespace ProxySupport
{
	internal class DelegateProxyBinder
	{
		internal delegate void ProxyDelegate(object o);

		internal static System.Reflection.Module ProxyModule;

		/// <summary>
		/// For each field of the type resolved from the given offset, the field's own token plus a
		/// fixed offset locates a method. A delegate of the resolved type bound to that method is
		/// stored in the static field.
		/// </summary>
		internal static void BindProxyFields(int typemdt)
		{
			System.Type type = ProxyModule.ResolveType(33554432 + typemdt);
			System.Reflection.FieldInfo[] fields = type.GetFields();
			foreach (System.Reflection.FieldInfo fieldInfo in fields)
			{
				System.Reflection.MethodInfo methodInfo = (System.Reflection.MethodInfo)ProxyModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
				fieldInfo.SetValue(null, System.Delegate.CreateDelegate(type, methodInfo));
			}
		}

		public DelegateProxyBinder()
		{
			ProtectionRuntime.Loader.EnsureLoaded();
		}

		static DelegateProxyBinder()
		{
			ProtectionRuntime.Loader.EnsureLoaded();
			ProxyModule = typeof(DelegateProxyBinder).Assembly.ManifestModule;
		}
	}
}
