/*
 * Holds the program's user, device-linking, server and start-up settings as private fields behind
 * plain get/set properties, and persists them through the .NET ISerializable pattern.
 * GetObjectData writes each property into a SerializationInfo under a key name fetched from
 * StringResources by numeric id, and the internal constructor reads the same keys back. Both sides
 * must use the same id and the same value type for each property, or a round trip fails or mixes
 * values up. An instance made with the parameterless constructor starts with every field at its
 * default.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

using Velbelor.Windows.Logic.User;

namespace Velbelor.Windows.Logic.Settings {
	/// <summary>
	/// Because the class also implements ISerializable, a formatter saves it through GetObjectData
	/// and rebuilds it through the special constructor instead of copying fields by reflection.
	/// </summary>
	[Serializable]
	public sealed class Settings : ISerializable {
		/// <summary>
		/// The two serialization members read and write these fields only through their properties,
		/// so any logic later added to a setter also runs when settings are loaded.
		/// </summary>
		private string userCountry;
		private string deviceId;
		private int deviceLinkingTimeOut;
		private DateTime appInstallationDate;
		private bool internalMode;
		private int latestRemoteVersion;
		private DateTime lastPingDate;
		private int numberOfSuccessfulConnections;
		private bool onDemand;
		private bool entrancePageShown;
		private string updateUrl;
		private string serverAddress;
		private string userEmailAddress;
		private string userId;
		/// <summary>
		/// Kept as the enum in memory but stored as a single byte when serialized, so only values
		/// in 0 to 255 survive a round trip intact.
		/// </summary>
		private DeviceLinkingStatus linkingStatus;
		private int numberOfDevicesLinked;
		private int maxNumberOfDeviceCanBeLinked;
		private int serviceConnectionPort;
		private bool runOnStartUp;
		private bool firstTime;
		private int connectedCount;
		private bool isPremium;

		/// <summary>
		/// Like every property here, these accessors store and return the value as given with no
		/// validation, so null strings, negative counts or out-of-range ports are kept and
		/// serialized unchanged.
		/// </summary>
		public string UserCountry {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.userCountry;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.userCountry = value;
			}
		}

		public string DeviceId {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.deviceId;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.deviceId = value;
			}
		}

		public int DeviceLinkingTimeOut {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.deviceLinkingTimeOut;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.deviceLinkingTimeOut = value;
			}
		}

		public DateTime AppInstallationDate {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.appInstallationDate;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.appInstallationDate = value;
			}
		}

		public bool InternalMode {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.internalMode;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.internalMode = value;
			}
		}

		public int LatestRemoteVersion {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.latestRemoteVersion;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.latestRemoteVersion = value;
			}
		}

		public DateTime LastPingDate {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.lastPingDate;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.lastPingDate = value;
			}
		}

		public int NumberOfSuccessfulConnections {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.numberOfSuccessfulConnections;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.numberOfSuccessfulConnections = value;
			}
		}

		public bool OnDemand {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.onDemand;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.onDemand = value;
			}
		}

		public bool EntrancePageShown {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.entrancePageShown;
			}
			
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.entrancePageShown = value;
			}
		}

		public string UpdateUrl {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.updateUrl;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.updateUrl = value;
			}
		}

		public string ServerAddress {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.serverAddress;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.serverAddress = value;
			}
		}

		public string UserEmailAddress {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.userEmailAddress;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.userEmailAddress = value;
			}
		}

		public string UserId {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.userId;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.userId = value;
			}
		}

		public DeviceLinkingStatus LinkingStatus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.linkingStatus;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.linkingStatus = value;
			}
		}

		/// <summary>
		/// Nothing here ties this count to MaxNumberOfDeviceCanBeLinked; any comparison between the
		/// two is left to callers.
		/// </summary>
		public int NumberOfDevicesLinked {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.numberOfDevicesLinked;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.numberOfDevicesLinked = value;
			}
		}

		public int MaxNumberOfDeviceCanBeLinked {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.maxNumberOfDeviceCanBeLinked;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.maxNumberOfDeviceCanBeLinked = value;
			}
		}

		public int ServiceConnectionPort {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.serviceConnectionPort;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.serviceConnectionPort = value;
			}
		}

		public bool RunOnStartUp {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.runOnStartUp;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.runOnStartUp = value;
			}
		}

		public bool FirstTime {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.firstTime;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.firstTime = value;
			}
		}

		public int ConnectedCount {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.connectedCount;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.connectedCount = value;
			}
		}

		public bool IsPremium {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return this.isPremium;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				this.isPremium = value;
			}
		}

		/// <summary>
		/// Leaves strings null, numbers zero, flags false, dates at default(DateTime) and the
		/// linking status at the enum's zero value.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public Settings() {
		}

		/// <summary>
		/// The formatter locates and calls this constructor itself, so internal access is enough,
		/// and because the class is sealed no subclass can chain to it. Each SerializationInfo
		/// getter throws SerializationException when its key is absent, so a stream missing any one
		/// of the 22 keys fails the whole load instead of leaving that setting at its default.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		internal Settings(SerializationInfo info, StreamingContext context) {
			// Lookups are by key name, not by position, so the order here need not match
			// GetObjectData; what must match is the id passed to StringResources.Get and the
			// getter's type, since SerializationInfo converts or throws when the stored type
			// differs.
			this.UserCountry = info.GetString(StringResources.Get(28450));
			this.DeviceId = info.GetString(StringResources.Get(28476));
			this.DeviceLinkingTimeOut = info.GetInt32(StringResources.Get(28496));
			this.EntrancePageShown = info.GetBoolean(StringResources.Get(28540));
			this.InternalMode = info.GetBoolean(StringResources.Get(28578));
			this.LastPingDate = info.GetDateTime(StringResources.Get(28606));
			this.LatestRemoteVersion = info.GetInt32(StringResources.Get(28634));
			this.NumberOfSuccessfulConnections = info.GetInt32(StringResources.Get(28676));
			this.OnDemand = info.GetBoolean(StringResources.Get(28738));
			this.ServerAddress = info.GetString(StringResources.Get(28758));
			this.UpdateUrl = info.GetString(StringResources.Get(28788));
			this.AppInstallationDate = info.GetDateTime(StringResources.Get(28810));
			this.UserEmailAddress = info.GetString(StringResources.Get(28852));
			this.UserId = info.GetString(StringResources.Get(28888));
			// Read as a byte and cast back, mirroring the byte written in GetObjectData; a byte
			// that is no defined member still casts without error and yields an unnamed enum
			// value.
			this.LinkingStatus = (DeviceLinkingStatus) info.GetByte(StringResources.Get(28904));
			this.NumberOfDevicesLinked = info.GetInt32(StringResources.Get(28934));
			this.MaxNumberOfDeviceCanBeLinked = info.GetInt32(StringResources.Get(28980));
			this.ServiceConnectionPort = info.GetInt32(StringResources.Get(29040));
			this.RunOnStartUp = info.GetBoolean(StringResources.Get(29086));
			this.FirstTime = info.GetBoolean(StringResources.Get(29114));
			this.ConnectedCount = info.GetInt32(StringResources.Get(29136));
			this.IsPremium = info.GetBoolean(StringResources.Get(29168));
		}

		/// <summary>
		/// Called by the formatter when saving; it adds exactly one entry per property, 22 in all,
		/// and no other entries.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			// AddValue throws SerializationException when the same name is added twice, so every
			// id in this list must yield a distinct string.
			info.AddValue(StringResources.Get(28450), this.UserCountry);
			info.AddValue(StringResources.Get(28476), this.DeviceId);
			info.AddValue(StringResources.Get(28496), this.DeviceLinkingTimeOut);
			info.AddValue(StringResources.Get(28540), this.EntrancePageShown);
			info.AddValue(StringResources.Get(28578), this.InternalMode);
			info.AddValue(StringResources.Get(28606), this.LastPingDate);
			info.AddValue(StringResources.Get(28634), this.LatestRemoteVersion);
			info.AddValue(StringResources.Get(28676), this.NumberOfSuccessfulConnections);
			info.AddValue(StringResources.Get(28738), this.OnDemand);
			info.AddValue(StringResources.Get(28758), this.ServerAddress);
			info.AddValue(StringResources.Get(28788), this.UpdateUrl);
			info.AddValue(StringResources.Get(28810), this.AppInstallationDate);
			info.AddValue(StringResources.Get(28852), this.UserEmailAddress);
			info.AddValue(StringResources.Get(28888), this.UserId);
			// Narrowed to byte so the constructor's GetByte call finds a matching type; if the
			// enum's underlying type is wider than byte, a value above 255 loses its high bits in
			// this cast.
			info.AddValue(StringResources.Get(28904), (byte) this.LinkingStatus);
			info.AddValue(StringResources.Get(28934), this.NumberOfDevicesLinked);
			info.AddValue(StringResources.Get(28980), this.MaxNumberOfDeviceCanBeLinked);
			info.AddValue(StringResources.Get(29040), this.ServiceConnectionPort);
			info.AddValue(StringResources.Get(29086), this.RunOnStartUp);
			info.AddValue(StringResources.Get(29114), this.FirstTime);
			info.AddValue(StringResources.Get(29136), this.ConnectedCount);
			// A property written here but not read in the constructor is dropped on load, and one
			// read there but not written here makes loading throw, so additions belong in both
			// places under the same new id.
			info.AddValue(StringResources.Get(29168), this.IsPremium);
		}
	}
}
