using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VelbelorSvc")]

namespace Velbelor.Windows.Rpc
{
	/// <summary>
	/// The management channel between the client and its background service (VelbelorSvc.exe).
	/// </summary>
	[ServiceContract]
	public interface IManagementChannel
	{
		/// <summary>
		/// Starts the engine for the client process with the given id.
		/// </summary>
		[OperationContract]
		[FaultContract( typeof( GenericFault ) )]
		Task<LaunchHydraResult> LaunchHydra( int clientProcessId );

		/// <summary>
		/// Starts the updater once its signer is one of the thumbprints; gives its exit code when waited for.
		/// </summary>
		[OperationContract]
		[FaultContract( typeof( GenericFault ) )]
		Task<int> LaunchUpdater( bool waitForExit, string[] thumbprints );
	}

	[DataContract]
	public sealed class LaunchHydraResult
	{
		[DataMember]
		public string EventName { get; set; }

		[DataMember]
		public int ProcessId { get; set; }

		[DataMember]
		public string ExecutablePath { get; set; }

		[DataMember]
		public IntPtr ProcessHandle { get; set; }
	}

	/// <summary>
	/// A fault of the service: the name of the exception type and its message.
	/// </summary>
	[DataContract]
	public sealed class GenericFault
	{
		[DataMember]
		public string Type { get; set; }

		[DataMember]
		public string Message { get; set; }

		public override string ToString() => $"{Type}: {Message}";
	}

	/// <summary>
	/// Where the service listens and how long a call may take.
	/// </summary>
	public static class RpcConfiguration
	{
		public static readonly TimeSpan DefaultOperationTimeout = TimeSpan.FromSeconds( 60 );

		public static System.ServiceModel.Channels.Binding DefaultBinding => new NetNamedPipeBinding( NetNamedPipeSecurityMode.None );

		public static EndpointAddress DefaultEndpointAddress => new EndpointAddress( "net.pipe://localhost/VelbelorSvc/Management" );
	}
}
