#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Common.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Hydra.Configuration
{
	/// <summary>
	/// Plain settings holder; Patch is an override snippet applied over the engine's JSON settings.
	/// </summary>
	internal class HydraConfiguration
	{
		private static readonly TimeSpan DefaultRpcTimeout = TimeSpan.FromSeconds(30);

		private IReadOnlyCollection<String> mBypassDomains = new String[0];

		public String AuthorizationString { get; set; }
		public String Channel { get; set; }
		public String UserHash { get; set; }
		public String Version { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public String Patch { get; set; }

		public JObject HydraSDSectionObject { get; set; }

		/// <summary>
		/// How long the engine client waits for the engine to answer one call.
		/// </summary>
		public TimeSpan RpcTimeout { get; set; } = DefaultRpcTimeout;

		public void SetBypassDomains(IEnumerable<String> domains)
		{
			mBypassDomains = domains.ToArray();
		}

		/// <summary>
		/// The engine needs the server of the chosen location and an authorization.
		/// </summary>
		public void Validate()
		{
			if (HydraSDSectionObject == null)
				throw new VpnConfigurationException("No server is known for the chosen location.");
			if (String.IsNullOrEmpty(AuthorizationString))
				throw new VpnConfigurationException("The configuration has no authorization.");
		}

		/// <summary>
		/// The engine's JSON settings made from the template; indented for reading in a log.
		/// </summary>
		public String ToString(Boolean indented)
		{
			var parameters = new HydraConfigurationParameters { FormatArgument = Patch };
			parameters.AddCountrySd(HydraSDSectionObject);
			parameters.AddAuth(AuthorizationString);
			parameters.AddNetName("tun0");
			if (mBypassDomains.Count != 0)
				parameters.GetAdditionalSettings()["bypassDomains"] = new JArray(mBypassDomains);

			String configuration = HydraConfigurationTemplater.BuildConfiguration(parameters);
			return indented ? JToken.Parse(configuration).ToString(Formatting.Indented) : configuration;
		}

		public override String ToString() => ToString(false);

		/// <summary>
		/// The discovery section the configuration was made from, as reports carry it.
		/// </summary>
		public DynamicBag CreateServiceDiscoveryContent()
		{
			var content = new DynamicBag();
			if (HydraSDSectionObject != null)
				content.Add("hydra", HydraSDSectionObject);
			return content;
		}
	}
}
