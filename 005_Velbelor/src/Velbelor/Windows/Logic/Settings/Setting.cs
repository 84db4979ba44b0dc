/*
 * Persisted application settings that serialize themselves by key through ISerializable, so
 * BinaryFormatter stores one named value per property instead of raw fields. GetObjectData writes
 * each property under its own name, and the deserialization constructor reads the same names back.
 * Both sides must list the same keys with matching types, because a key missing from the stream
 * makes the info.GetXxx call throw. LinkingStatus travels as a single byte, so its enum values
 * must stay within 0–255 to round-trip.
 */
using System;
using System.Runtime.Serialization;
using Velbelor.Windows.Logic.User;

namespace Velbelor.Windows.Logic.Settings
{
    /// <summary>
    /// The attribute lets BinaryFormatter accept the type at all, while the ISerializable interface
    /// routes it through the custom constructor and GetObjectData.
    /// </summary>
    [Serializable]
    public sealed class Setting : ISerializable
    {
        public string UserCountry { get; set; }
        public string DeviceId { get; set; }
        public int DeviceLinkingTimeOut { get; set; }
        public DateTime AppInstallationDate { get; set; }
        public bool InternalMode { get; set; }
        public int LatestRemoteVersion { get; set; }
        public DateTime LastPingDate { get; set; }
        public int NumberOfSuccessfulConnections { get; set; }
        public bool OnDemand { get; set; }
        public bool EntrancePageShown { get; set; }
        public string UpdateUrl { get; set; }
        public string ServerAddress { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserId { get; set; }
        public DeviceLinkingStatus LinkingStatus { get; set; }
        public int NumberOfDevicesLinked { get; set; }
        public int MaxNumberOfDeviceCanBeLinked { get; set; }
        public int ServiceConnectionPort { get; set; }
        public bool RunOnStartUp { get; set; }
        public bool FirstTime { get; set; }
        public int ConnectedCount { get; set; }
        public bool IsPremium { get; set; }

        /// <summary>
        /// Internal, so only code in this assembly creates instances; callers fill the properties
        /// afterwards with object initializers.
        /// </summary>
        internal Setting()
        {
        }

        /// <summary>
        /// Deserialization constructor that the formatter calls by reflection, so it works even
        /// though it is internal. Every key written by GetObjectData is required here: a key absent
        /// from an older file throws SerializationException, which means adding a property makes
        /// existing files fail to load.
        /// </summary>
        internal Setting(SerializationInfo info, StreamingContext context)
        {
            UserCountry = info.GetString("UserCountry");
            DeviceId = info.GetString("DeviceId");
            DeviceLinkingTimeOut = info.GetInt32("DeviceLinkingTimeOut");
            EntrancePageShown = info.GetBoolean("EntrancePageShown");
            InternalMode = info.GetBoolean("InternalMode");
            LastPingDate = info.GetDateTime("LastPingDate");
            LatestRemoteVersion = info.GetInt32("LatestRemoteVersion");
            NumberOfSuccessfulConnections = info.GetInt32("NumberOfSuccessfulConnections");
            OnDemand = info.GetBoolean("OnDemand");
            ServerAddress = info.GetString("ServerAddress");
            UpdateUrl = info.GetString("UpdateUrl");
            AppInstallationDate = info.GetDateTime("AppInstallationDate");
            UserEmailAddress = info.GetString("UserEmailAddress");
            UserId = info.GetString("UserId");
            // Read as one byte and cast back, which restores whichever enum member has that
            // number.
            LinkingStatus = (DeviceLinkingStatus)info.GetByte("LinkingStatus");
            NumberOfDevicesLinked = info.GetInt32("NumberOfDevicesLinked");
            MaxNumberOfDeviceCanBeLinked = info.GetInt32("MaxNumberOfDeviceCanBeLinked");
            ServiceConnectionPort = info.GetInt32("ServiceConnectionPort");
            RunOnStartUp = info.GetBoolean("RunOnStartUp");
            FirstTime = info.GetBoolean("FirstTime");
            ConnectedCount = info.GetInt32("ConnectedCount");
            IsPremium = info.GetBoolean("IsPremium");
        }

        /// <summary>
        /// Int properties pass typeof(int) explicitly, which stores the same Int32 that the plain
        /// overload would store.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UserCountry", UserCountry);
            info.AddValue("DeviceId", DeviceId);
            info.AddValue("DeviceLinkingTimeOut", DeviceLinkingTimeOut, typeof(int));
            info.AddValue("EntrancePageShown" , EntrancePageShown);
            info.AddValue("InternalMode", InternalMode);
            info.AddValue("LastPingDate", LastPingDate);
            info.AddValue("LatestRemoteVersion", LatestRemoteVersion, typeof(int));
            info.AddValue("NumberOfSuccessfulConnections", NumberOfSuccessfulConnections, typeof(int));
            info.AddValue("OnDemand", OnDemand);
            info.AddValue("ServerAddress", ServerAddress);
            info.AddValue("UpdateUrl", UpdateUrl);
            info.AddValue("AppInstallationDate", AppInstallationDate);
            info.AddValue("UserEmailAddress", UserEmailAddress);
            info.AddValue("UserId", UserId);
            // Narrowed to byte to match the GetByte call in the constructor.
            info.AddValue("LinkingStatus", (byte)LinkingStatus);
            info.AddValue("NumberOfDevicesLinked", NumberOfDevicesLinked, typeof(int));
            info.AddValue("MaxNumberOfDeviceCanBeLinked", MaxNumberOfDeviceCanBeLinked, typeof(int));
            info.AddValue("ServiceConnectionPort", ServiceConnectionPort, typeof(int));
            info.AddValue("RunOnStartUp", RunOnStartUp);
            info.AddValue("FirstTime", FirstTime);
            info.AddValue("ConnectedCount", ConnectedCount, typeof(int));
            info.AddValue("IsPremium", IsPremium);
        }

    }
}
