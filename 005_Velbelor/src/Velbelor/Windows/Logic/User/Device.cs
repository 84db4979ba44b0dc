/*
 * Produces a JSON description of the local machine. ToJson wraps the instance in
 * JsonWrapper<Device> and serializes it with Newtonsoft, whose JsonProperty attributes pull in the
 * private properties as well as the public one. Every property is recomputed on each read from
 * Environment, StringDecoder or UserHash.Value, so the class holds no state and each call reflects
 * current values.
 */
using Velbelor.Windows.Common;
using Newtonsoft.Json;
using Protection;
using System;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.User
{
    public sealed class Device
    {
        [JsonProperty("os")]
        string Os
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StringDecoder.Decode(27814);
            }
        }

        [JsonProperty("os_version")]
        public string OsVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The decoded format string receives three arguments, Major, Minor and Revision,
                // in positions 0, 1 and 2.
                return string.Format(StringDecoder.Decode(27824), Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor, Environment.OSVersion.Version.Revision);
            }
        }

        [JsonProperty("device_name")]
        string DeviceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Environment.MachineName;
            }
        }

        [JsonProperty("device_type")]
        string DeviceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StringDecoder.Decode(27854);
            }
        }

        [JsonProperty("device_hash")]
        string DeviceHash
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return UserHash.Value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToJson()
        {
            // The device fields are wrapped rather than serialized directly, so they end up inside
            // whatever structure JsonWrapper defines.
            return JsonConvert.SerializeObject(new JsonWrapper<Device>(this));
        }
    }
}
