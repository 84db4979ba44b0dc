#define CODE_ANALYSIS

using System;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Hydra.Configuration
{
	/// <summary>
	/// Plain settings holder; Patch is an override snippet applied over the engine's JSON settings.
	/// </summary>
	internal class HydraConfiguration
	{
		public String AuthString { get; set; }
		public String Channel { get; set; }
		public String UserHash { get; set; }
		public String Version { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public String Patch { get; set; }

		public JObject HydraSDSectionObject { get; set; }
	}
}
