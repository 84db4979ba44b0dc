using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Foundation.Firewall.Modules.BypassDomains
{
	/// <summary>
	/// The addresses each resolved domain had (domains ignore case). A domain's addresses include
	/// those of its subdomains, and removing a domain removes its subdomains too; enumerating the
	/// collection gives every address once.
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

		public IEnumerable<IPAddress> GetAddresses(string domain) => mDomains.Where(e => Covers(domain, e.Key)).SelectMany(e => e.Value).Distinct().ToArray();

		public void Remove(string domain)
		{
			foreach (var key in mDomains.Keys.Where(k => Covers(domain, k)).ToArray())
				mDomains.Remove(key);
		}

		public void Clear() => mDomains.Clear();

		public IEnumerator<IPAddress> GetEnumerator() => mDomains.Values.SelectMany(a => a).Distinct().ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// The same domain or a label-bounded subdomain of it; an entry starting with '.' covers any suffix.
		/// </summary>
		private static bool Covers(string domain, string resolved)
		{
			if (!resolved.EndsWith(domain, StringComparison.OrdinalIgnoreCase))
				return false;
			return resolved.Length == domain.Length || domain.Length == 0 || domain[0] == '.' || resolved[resolved.Length - domain.Length - 1] == '.';
		}
	}
}
