/*
 * Adds and removes network bypass routes for IP addresses that resolve from configured bypass
 * domains. A caller reports a resolved domain and its addresses to TryAddBypassRoutes, and routes
 * that are added are recorded per domain. InvalidateDomains swaps in a new domain list and deletes
 * the routes recorded under names that were dropped. CleanAllRoutes, also run by Dispose, deletes
 * every recorded route. _syncLock guards the record of routed domains.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Net;
using Foundation.Annotations;
using NLog;

namespace Foundation.Firewall.Modules.BypassDomains
{
	sealed class BypassDomainRoutingService : IBypassDomainRoutingService, IDisposable
	{
		readonly static ILogger Logger = LogManager.GetCurrentClassLogger();

		readonly IBypassRouteService _bypassRouteService;
		/// <summary>
		/// Records only the addresses whose route was actually added, keyed by domain, so that
		/// later removals delete routes this class created.
		/// </summary>
		readonly ResolvedDomainsCollection _routedDomains;
		readonly object _syncLock;

		/// <summary>
		/// Replaced as a whole set rather than edited in place, so readers outside the lock see
		/// either the old list or the new one.
		/// </summary>
		ImmutableHashSet<string> _bypassDomains;

		public BypassDomainRoutingService(IBypassRouteService bypassRouteService)
		{
			Check.NotNull(bypassRouteService, nameof(bypassRouteService));

			_bypassRouteService = bypassRouteService;
			_routedDomains = new ResolvedDomainsCollection();
			_syncLock = new object();
			_bypassDomains = ImmutableHashSet<string>.Empty;
		}

		public bool TryAddBypassRoutes(string domain, IEnumerable<IPAddress> addresses)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "TryAddBypassRoutes({0})", domain);
			// Returns true whenever the domain matches, even if no route could be added for any of
			// its addresses.
			if (_bypassDomains.Any(domainToBypass => IsSameOrSubdomain(domain, domainToBypass)))
			{
				foreach (IPAddress address in addresses)
				{
					Logger.Info(CultureInfo.InvariantCulture, "Adding bypass route for: {0} - {1}", domain, address);
					if (_bypassRouteService.AddBypassRoute(address))
						lock (_syncLock) _routedDomains.Add(domain, address);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matching ignores case. For "a.example.com" against "example.com", the character before
		/// the suffix is domain[13 - 11 - 1] = '.', so it matches, while "badexample.com" does not.
		/// An entry with a leading dot, or an empty entry, matches any domain that ends with it.
		/// </summary>
		static bool IsSameOrSubdomain(string domain, string domainToBypass)
		{
			if (!domain.EndsWith(domainToBypass, StringComparison.OrdinalIgnoreCase))
				return false;
			if (domain.Length == domainToBypass.Length || domainToBypass.Length == 0 || domainToBypass[0] == '.')
				return true;
			return domain[domain.Length - domainToBypass.Length - 1] == '.';
		}

		public void InvalidateDomains(IEnumerable<string> newDomainsToBypass)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "InvalidateDomains()");

			ImmutableHashSet<string> previousDomains = _bypassDomains;
			_bypassDomains = newDomainsToBypass.ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
			// Only names that are gone from the new list lose their routes. Names kept in the new
			// list keep their routes.
			ImmutableHashSet<string> domainsToRemove = previousDomains.Except(_bypassDomains);

			lock (_syncLock)
			{
				foreach (string domainToRemove in domainsToRemove)
				{
					foreach (IPAddress address in _routedDomains.GetAddresses(domainToRemove))
					{
						Logger.Info(CultureInfo.InvariantCulture, "Removing bypass route for: {0} - {1}", domainToRemove, address);
						_bypassRouteService.DeleteBypassRoute(address);
					}
					_routedDomains.Remove(domainToRemove);
				}
			}
		}

		public void CleanAllRoutes()
		{
			Logger.Trace(CultureInfo.InvariantCulture, "CleanAllRoutes()");

			lock (_syncLock)
			{
				// Enumerating the collection yields the recorded IP addresses.
				foreach (IPAddress address in _routedDomains)
					_bypassRouteService.DeleteBypassRoute(address);
				_routedDomains.Clear();
			}
		}
		public void Dispose()
		{
			CleanAllRoutes();
		}
	}
}
