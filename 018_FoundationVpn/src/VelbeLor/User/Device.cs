/*
 * Builds the JSON body that describes this Windows PC to the device endpoints, with ToJson nesting
 * every property under a "device" key.
 */
namespace Foundation.Vpn.VelbeLor.User
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    ///     Device identity and description for Better Server
    /// </summary>
    public sealed class Device
    {
        /// <summary>
        /// Private getters are still serialized because each one carries JsonProperty.
        /// </summary>
        [JsonProperty("os")]
        private string OperatingSystem => "win";

        /// <summary>
        /// The third part is Revision, not Build: Major 10, Minor 0 and Revision 5 give "10.0.5".
        /// </summary>
        [JsonProperty("os_version")]
        public string OsVersion =>
            $"{Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor:0}.{Environment.OSVersion.Version.Revision}";

        [JsonProperty("device_name")]
        private string MachineName => Environment.MachineName;

        [JsonProperty("device_type")]
        private string DeviceType => "PC";

        [JsonProperty("device_hash")]
        private string DeviceHash => VpnSdk.DeviceHash.Value;

        /// <summary>
        ///     Converts this object into a JSON object
        /// </summary>
        public string ToJson()
        {
            // The anonymous wrapper gives {"device":{"os":"win",...}}.
            return JsonConvert.SerializeObject(new {device = this});
        }
    }
}
