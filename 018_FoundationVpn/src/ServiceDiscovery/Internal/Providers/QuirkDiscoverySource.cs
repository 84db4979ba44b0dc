/*
 * Wraps another discovery source so that sections configured in a debugging quirk are served
 * locally instead of being fetched. For each requested key, a JSON object from the location's
 * quirk entry wins over the global one; keys with no JSON go to the next source. Quirk sections
 * then replace any server section with the same key, compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers
{
    internal sealed class QuirkDiscoverySource : IServiceDiscoverySource
    {
        private static readonly NLog.ILogger Logger;

        private static readonly Foundation.Common.Debugging.QuirkContainer ServiceDiscoveryFallbackQuirk;
        private readonly IServiceDiscoverySource _nextSource;

        public QuirkDiscoverySource(IServiceDiscoverySource nextSource)
        {
            _nextSource = global::Foundation.Annotations.Check.NotNull(nextSource, nameof(nextSource));
        }

        private IServiceDiscoverySource NextSource
        {
            get
            {
                return _nextSource;
            }
        }

        public async global::System.Threading.Tasks.Task<global::System.Collections.Generic.ICollection<Section>> QuerySections(Foundation.Vpn.VpnLocation virtualLocation, global::System.Collections.Generic.IReadOnlyCollection<SectionMetadata> items, global::System.Threading.CancellationToken cancellationToken)
        {
            // The local quirk is looked up only for a defined location, and the null-conditional
            // access yields null when that location has no entry.
            global::Foundation.Common.Debugging.QuirkContainer localQuirk = virtualLocation.IsDefined ? ServiceDiscoveryFallbackQuirk[virtualLocation.Code]?[(global::System.String)("value")] : null;
            global::Foundation.Common.Debugging.QuirkContainer globalQuirk = ServiceDiscoveryFallbackQuirk[(global::System.String)("value")];
            
            var quirkResults = new List<Section>();
            var serverRequest = new List<SectionMetadata>();

            foreach (var item in items)
            {
                var key = item.Key;

                // Local JSON takes precedence; the global quirk is consulted only when the local
                // quirk is absent or has no value for the key.
                var jsonObject = localQuirk?.Get<Newtonsoft.Json.Linq.JObject>(key).Value ?? globalQuirk.Get<Newtonsoft.Json.Linq.JObject>(key).Value;
                if (jsonObject == null)
                {
                    serverRequest.Add(item);
                    continue;
                }

                Section result;
                // A key whose JSON fails TryCreateSection is neither forwarded nor returned, so it
                // is missing from the result.
                if (ServiceDiscoveryDocument.TryCreateSection(key, jsonObject, out result))
                {
                    Logger.Warn(
                        (global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture), 
                        (global::System.String)("z4|/QrzCSZGIrmwv80jFYqmfUc9yAKU(+29++2bwH99Hea"), (global::System.Object)(virtualLocation), key);
                    quirkResults.Add(result);
                }
            }

            // When no quirk matched, the original collection is forwarded and the next source's
            // result is returned unchanged.
            if (serverRequest.Count == items.Count)
            {
                return (await NextSource.QuerySections(virtualLocation, items, cancellationToken).ConfigureAwait(false));
            }

            // Still called when serverRequest is empty; ToDictionary throws if the next source
            // returns two sections whose keys differ only by case.
            var serverResult = (await NextSource.QuerySections(virtualLocation, serverRequest, cancellationToken).ConfigureAwait(false))
                .ToDictionary(x => x.Metadata.Key, x => x, StringComparer.OrdinalIgnoreCase);

            // Assigning by indexer lets a quirk section overwrite a server section with the same
            // key instead of throwing.
            foreach (var section in quirkResults)
            {
                serverResult[section.Metadata.Key] = section;
            }

            return serverResult.Values;
        }

        static QuirkDiscoverySource()
        {
            Logger = NLog.LogManager.GetCurrentClassLogger();
            ServiceDiscoveryFallbackQuirk = Foundation.Common.Debugging.Quirks.Instance[(global::System.String)(".J$cFeO6ZsLrTkeTg='JCn_N<tB)H=n_[N<<}uH>X<H")];
        }
    }
}
