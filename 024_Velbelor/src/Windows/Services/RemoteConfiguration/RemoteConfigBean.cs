/*
 * Maps two serialized members, enable_popup_timestamp and policy_effective_timestamp, to long
 * properties; IsRequired makes deserialization fail when either member is missing.
 */
using System.Runtime.Serialization;

namespace Velbelor.Windows.Services.RemoteConfiguration
{
    [DataContract]
    internal sealed class RemoteConfigBean
    {
        [DataMember(Name = "enable_popup_timestamp", IsRequired = true)]
        public long EnablePopupTimestamp { get; set; }

        [DataMember(Name = "policy_effective_timestamp", IsRequired = true)]
        public long PolicyEffectiveTimestamp { get; set; }
    }
}
