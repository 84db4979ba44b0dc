namespace Foundation.Firewall.FilteringPlatform
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Sockets;
	using Foundation.Annotations;
	using Foundation.Firewall.Rules;
	using Foundation.Interop.Wfp;

	/// <summary>
	/// Turns the firewall's filtering rules into filters of the filtering platform and replaces the
	/// service's filters with them. The first rule gets the highest weight, so the engine weighs the
	/// rules in the order the firewall gives them.
	/// </summary>
	internal sealed class WindowsFilteringPlatformRuleConsumer : IFilteringRuleConsumer
	{
		private readonly WindowsFilteringPlatformService _service;

		public WindowsFilteringPlatformRuleConsumer([NotNull] WindowsFilteringPlatformService service)
		{
			_service = Check.NotNull(service, nameof(service));
		}

		public void Consume(IEnumerable<FilteringRule> e)
		{
			var filters = CreateFilters(e).ToArray();
			_service.DeleteFilteringRules();
			if (filters.Length > 0)
				_service.SetFilters(filters);
		}

		public void Clear() => _service.DeleteFilteringRules();

		internal static IEnumerable<Filter> CreateFilters(IEnumerable<FilteringRule> rules)
		{
			// Rules that only hand traffic to the filtering thread need no filter of their own.
			var enforced = rules.Where(r => (r.Flags & (FilteringFlags.Allow | FilteringFlags.Block | FilteringFlags.Sublayer)) != 0).ToArray();
			ulong weight = (ulong)enforced.Length;
			foreach (var rule in enforced)
			{
				var action = (rule.Flags & FilteringFlags.Block) != 0 ? FilterAction.Block : FilterAction.Permit;
				foreach (var layer in GetLayers(rule))
				{
					var filter = new Filter
					{
						Name = rule.Name,
						Layer = layer,
						Action = action,
						Weight = FilterWeight.Effective((long)weight)
					};
					var conditions = GetConditions(rule).ToArray();
					if (conditions.Length > 0)
						filter.Condition = conditions.Aggregate((a, b) => a & b);
					yield return filter;
				}

				weight--;
			}
		}

		private static IEnumerable<Layer> GetLayers(FilteringRule rule)
		{
			var family = rule.AddressFamily ?? (rule.LocalIPAddress ?? rule.RemoteIPAddress ?? rule.RemoteIPNetworkPrefix?.Address)?.AddressFamily;
			foreach (var v6 in new[] { false, true })
			{
				if (family != null && family != (v6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork))
					continue;
				if (rule.Direction != FilteringRuleDirection.In)
					yield return v6 ? Layer.AleAuthConnectV6 : Layer.AleAuthConnectV4;
				if (rule.Direction != FilteringRuleDirection.Out)
					yield return v6 ? Layer.AleAuthRecvAcceptV6 : Layer.AleAuthRecvAcceptV4;
			}
		}

		private static IEnumerable<Condition> GetConditions(FilteringRule rule)
		{
			if (rule.Protocol != null)
				yield return Field.IPProtocol == rule.Protocol.Value;
			if (rule.LocalIPAddress != null)
				yield return Field.LocalIPAddress == rule.LocalIPAddress;
			if (rule.RemoteIPAddress != null)
				yield return Field.RemoteIPAddress == rule.RemoteIPAddress;
			if (rule.RemoteIPNetworkPrefix != null)
				yield return Field.RemoteIPAddress.In(rule.RemoteIPNetworkPrefix.Address, (byte)rule.RemoteIPNetworkPrefix.PrefixLength);
			if (rule.LocalPort != null)
				yield return Field.LocalPort == (ushort)rule.LocalPort.Value;
			if (rule.RemotePort != null)
				yield return Field.RemotePort == (ushort)rule.RemotePort.Value;
			if (rule.ProcessName != null)
				yield return Field.AleAppId == rule.ProcessName;
		}
	}
}
