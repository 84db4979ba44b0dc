using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor.Gpr;
using Foundation.Vpn.Hydra;

namespace Velbelor.Windows.Interface.ReportingEvents
{
	/// <summary>
	/// Base class for all events that are related to connections.
	/// </summary>
	public abstract class ConnectionEvent : IGprEvent
	{
		/// <summary>
		/// Text name of the event type.
		/// </summary>
		public abstract string EventName { get; }

		/// <summary>
		/// Timestamp of the moment when the attempt is initiated;
		/// </summary>
		public DateTime InitiatedAtUtc { get; set; }

		/// <summary>
		/// Unique attempt ID.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Reason why the attempt is occured.
		/// </summary>
		public string Reason { get; set; }

		/// <summary>
		/// Error of the attempt if the attempt is failed.
		/// </summary>
		public ConnectionAttemptError ErrorCode { get; set; }

		/// <summary>
		/// Error of the attempt if the attempt is failed.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Requested country code.
		/// </summary>
		public string RequestedCountry { get; set; }

		/// <summary>
		/// Protocol of the connect attempt.
		/// </summary>
		public string Protocol => ResourceString(10406);

		/// <summary>
		/// Server port.
		/// </summary>
		public int ServerPort { get; set; }

		/// <summary>
		/// Target endpoint IP address.
		/// </summary>
		public string ServerIp { get; set; }

		/// <summary>
		/// Hash of the SD content at connection establishment moment.
		/// </summary>
		public string SdContent { get; set; }

		/// <summary>
		/// Version of the Hydra connector used for connection.
		/// </summary>
		public string HydraVersion { get; set; }

		/// <summary>
		/// Indicates that Unified SD was used when establishing a connection.
		/// </summary>
		public bool UnifiedSd { get; set; }

		/// <summary>
		/// Additional information about the attempt.
		/// </summary>
		public object Notes { get; set; }

		/// <summary>
		/// C'tor
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ConnectionEvent()
		{
			this.InitiatedAtUtc = DateTime.UtcNow;
			this.Id = Guid.NewGuid();
			// Defaults for a new attempt are port 443, Unified SD on, and no error.
			this.ServerPort = 443;
			this.UnifiedSd = true;
			this.Error = string.Empty;
			this.ErrorCode = ConnectionAttemptError.Success;
			// The cast to HydraVpnManager throws if the SDK's manager is of another type, so
			// creating an event needs that manager set up first.
			this.SdContent = ((HydraVpnManager)VpnSdk.ServiceProvider.VpnManager).SdManager.SdContentHash;
			this.HydraVersion = ResourceString(10358);
			this.UcrSdSource = ResourceString(10378);
		}

		/// <summary>
		/// C'tor
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ConnectionEvent(ConnectionEvent other)
		{
			// A null source throws before any field is copied.
			Guard.ThrowIfNullArgument(other, ResourceString(10392));
			this.InitiatedAtUtc = other.InitiatedAtUtc;
			this.Id = other.Id;
			this.Reason = other.Reason;
			this.Error = other.Error;
			this.ErrorCode = other.ErrorCode;
			this.RequestedCountry = other.RequestedCountry;
			this.ServerPort = other.ServerPort;
			this.ServerIp = other.ServerIp;
			this.SdContent = other.SdContent;
			this.HydraVersion = other.HydraVersion;
			this.UnifiedSd = other.UnifiedSd;
			this.Notes = other.Notes;
			// Session id and SD source are copied as well, so a copy keeps the same attempt
			// identity as its source.
			this.SessionId = other.SessionId;
			this.UcrSdSource = other.UcrSdSource;
		}

		/// <summary>
		/// Event transport stuffing.
		/// </summary>
		public IDictionary<string, object> Payload
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The builder is frozen with ToImmutable, so callers get a fresh read-only
				// snapshot each time Payload is read, and later property changes do not alter it.
				var result = System.Collections.Immutable.ImmutableDictionary.CreateBuilder<string, object>();
				// The start time is sent as milliseconds since the epoch, not as a DateTime.
				result.Add(ResourceString(10420), Chrono.MillisecondsSinceEpoch(InitiatedAtUtc));
				result.Add(ResourceString(10436), Id.ToString());
				// Reason is sent only when it is non-blank, so a null, empty or whitespace-only
				// reason leaves the key out.
				if (!string.IsNullOrWhiteSpace(Reason))
				{
					result.Add(ResourceString(5044), Reason);
				}
				// The error code is sent even on success, so a successful attempt still carries
				// the Success value.
				result.Add(ResourceString(10448), ErrorCode);
				// Error is always sent, and a null is replaced by an empty string.
				result.Add(ResourceString(8412), Error ?? string.Empty);
				if (!string.IsNullOrWhiteSpace(RequestedCountry))
				{
					result.Add(ResourceString(10472), RequestedCountry);
				}
				if (!string.IsNullOrWhiteSpace(Protocol))
				{
					result.Add(ResourceString(10496), Protocol);
				}
				result.Add(ResourceString(10516), UnifiedSd);
				// Notes is added as the object itself, without conversion.
				if (Notes != null)
				{
					result.Add(ResourceString(10540), Notes);
				}
				if (!string.IsNullOrWhiteSpace(ServerIp))
				{
					result.Add(ResourceString(10554), ServerIp);
				}
				result.Add(ResourceString(10576), ServerPort);
				if (!string.IsNullOrWhiteSpace(SdContent))
				{
					result.Add(ResourceString(10602), SdContent);
				}
				if (!string.IsNullOrWhiteSpace(HydraVersion))
				{
					result.Add(ResourceString(10626), HydraVersion);
				}
				// Session id and SD source are always present, and null becomes an empty string.
				result.Add(ResourceString(10656), SessionId ?? string.Empty);
				result.Add(ResourceString(10680), UcrSdSource ?? string.Empty);
				return result.ToImmutable();
			}
		}

		/// <summary>
		/// Current session id.
		/// </summary>
		public string SessionId { get; set; }

		/// <summary>
		/// Source of SD.
		/// </summary>
		public string UcrSdSource { get; set; }

		/// <summary>
		/// Every key and fixed text in this class comes from this lookup by numeric id, so the ids
		/// must stay paired with their current positions.
		/// </summary>
		private static string ResourceString(int id)
		{
			return MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(id);
		}
	}
}
