using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.ServerVersion
{
	/// <summary>
	/// Where the VPN server's version is asked, as service discovery tells it. Until it does, the
	/// default names no address.
	/// </summary>
	[DataContract(Namespace = "urn:sd", Name = "server_version_check")]
	public sealed class ServerVersionCheckSettings
	{
		public static readonly ServerVersionCheckSettings Default = new ServerVersionCheckSettings();

		[DataMember(Name = "url", IsRequired = true)]
		public Uri Url { get; private set; }
	}
}
