using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Foundation.Firewall.Modules.BypassDomains
{
	/// <summary>
	/// The addresses each bypassed domain resolved to (domains ignore case); enumerating it gives
	/// every address once.
	/// </summary>
	internal sealed class ResolvedDomainsCollection : IEnumerable<IPAddress>
	{
		private readonly Dictionary<string, HashSet<IPAddress>> mDomains = new Dictionary<string, HashSet<IPAddress>>(StringComparer.OrdinalIgnoreCase);

		public void Add(string domain, IPAddress address)
		{
			if (!mDomains.TryGetValue(domain, out var addresses))
				mDomains[domain] = addresses = new HashSet<IPAddress>();
			addresses.Add(address);
		}

		public IEnumerable<IPAddress> GetAddresses(string domain) => mDomains.TryGetValue(domain, out var addresses) ? addresses.ToArray() : new IPAddress[0];

		public bool Remove(string domain) => mDomains.Remove(domain);

		public void Clear() => mDomains.Clear();

		public IEnumerator<IPAddress> GetEnumerator() => mDomains.Values.SelectMany(a => a).Distinct().ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
