/*
 * Data contract for a record with two required long timestamps. Because both are marked
 * IsRequired, deserialization fails if either member is missing.
 */
using System.Runtime.Serialization;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
	[DataContract]
	internal sealed class PrivacyPolicyUpdateInfoRaw
	{
		[DataMember(Name = "enable_popup_timestamp", IsRequired = true)]
		public long EnablePopupTimestamp { get; set; }

		[DataMember(Name = "policy_effective_timestamp", IsRequired = true)]
		public long PolicyEffectiveTimestamp { get; set; }
	}
}
