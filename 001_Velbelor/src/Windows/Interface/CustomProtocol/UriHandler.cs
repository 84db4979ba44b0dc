using System;
using System.ServiceModel;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Util;
using Velbelor.Windows.Interface.CustomProtocol.Client;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.CustomProtocol
{
	/// <summary>
	/// Handles the handle URIs
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public sealed partial class UriHandler : IUriHandler
	{
		/// <summary>
		/// Only one host per process; a second Register call replaces this reference without
		/// closing the earlier host.
		/// </summary>
		private static ServiceHost serviceHost;

		/// <summary>
		/// URI arrived event
		/// </summary>
		public static event ValueEventHandler<Uri> UriArrived;

		/// <summary>
		/// Gets a flag indicating of the URI handler has a URI-handler attached
		/// </summary>
		public static bool HasUriHandlerAttached => UriArrived != null;

		/// <summary>
		/// Connects service host for URI handling
		/// </summary>
		/// <returns>boolean indicating operation success</returns>
		public static bool Register()
		{
			// Opening fails when another instance already owns the pipe address, which makes false
			// a sign that a running instance exists.
			try
			{
				serviceHost = new ServiceHost(typeof(UriHandler), new Uri($"net.pipe://localhost/{ApplicationGuid}"));
				serviceHost.AddServiceEndpoint(typeof(IUriHandler), new NetNamedPipeBinding(), ApplicationGuid);
				serviceHost.Open();
				return true;
			}
			catch
			{
				/* intentionally ignored */
			}

			return false;
		}

		/// <summary>
		/// Closes service host for URI handling
		/// </summary>
		public static void Unregister()
		{
			// Swallows failures, including the case where Register never succeeded and the host is
			// null.
			try
			{
				serviceHost.Close();
				serviceHost.TryDispose();
			}
			catch
			{
				/* intentionally ignored */
			}
		}
	
		/// <summary>
		/// Gets a client for the URI handler of the running instance
		/// </summary>
		/// <returns>opened client, or null</returns>
		public static IUriHandler GetHandler()
		{
			try
			{
				// Must match the address built in Register, or the second instance never reaches
				// the running one.
				var factory = new UriHandlerClient(new EndpointAddress(
					FormattableString.Invariant($"net.pipe://localhost/{ApplicationGuid}/{ApplicationGuid}")));

				// Waits at most 2.5 seconds, so a missing or hung instance does not stall startup
				// for long.
				factory.Open(TimeSpan.FromMilliseconds(2500));

				// Anything short of Opened counts as no running instance, and the caller gets
				// null.
				if (factory.State == CommunicationState.Opened)
					return factory;
			}
			catch
			{
				/* intentionally ignored */
			}

			return null;
		}
	
		/// <summary>
		/// Handles the URIs in this context
		/// </summary>
		/// <param name="uri">uri</param>
		public void HandleUri(Uri uri)
		{
			// Runs on the service side, inside the instance that owns the pipe.
			ApplicationLog.WriteInfo(uri, $"{nameof(UriHandler)}.{nameof(HandleUri)}");
			// With no subscriber attached, the URI is logged and then dropped.
			UriArrived?.Invoke(this, new ValueEventArgs<Uri>(uri));
		}
	}
}
