using System;
using System.Collections.Generic;

namespace Foundation.Vpn
{
	/// <summary>
	/// Collects a connection's options; the configurators change it before the session builds it.
	/// Leak prevention is on until a configurator turns it off.
	/// </summary>
	public sealed class VpnOptionsBuilder
	{
		private readonly VpnOptions mOptions;

		public VpnOptionsBuilder(VpnLocation virtualLocation)
		{
			mOptions = new VpnOptions
			{
				VirtualLocation = virtualLocation ?? VpnLocation.Any,
				EnableIPLeakPrevention = true,
				BypassDomains = Array.Empty<string>(),
			};
		}

		public VpnOptionsBuilder PreventIPLeaks(bool enable)
		{
			mOptions.EnableIPLeakPrevention = enable;
			return this;
		}

		public VpnOptionsBuilder BypassDomains(bool enable)
		{
			mOptions.EnableBypassDomains = enable;
			return this;
		}

		public VpnOptionsBuilder BypassDomainsList(IReadOnlyCollection<string> domains)
		{
			mOptions.BypassDomains = domains ?? Array.Empty<string>();
			return this;
		}

		/// <summary>
		/// Each call gives a copy, so later changes to the builder do not reach a built options.
		/// </summary>
		public VpnOptions Build()
		{
			return mOptions.Clone();
		}
	}
}
