/*
 * Wraps another discovery source with a per-location cache. For each requested section it serves
 * an unexpired cached copy, keyed by whether the user is premium or free. Otherwise it falls back
 * to a stale cached copy or the location's embedded section, and still asks the next source for
 * that section. Sections returned by the next source replace those fallbacks and are written back
 * to the cache. Cache, DiscoveryScheduler and UserStatus are assigned from outside after
 * construction: Cache is read on every query, UserStatus only when a location cache exists, and
 * DiscoveryScheduler only when the next source fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;
using Foundation.Vpn.Common;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;
using Foundation.Vpn.ServiceDiscovery.Util;
using Foundation.Vpn.Sdk.IoC;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache
{
    using global::Foundation.Extensions;
    using global::Foundation.Premium;
    using global::Foundation.Vpn.ServiceDiscovery.Internal;
    using Newtonsoft.Json.Linq;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    internal sealed class CachingDiscoverySource : IServiceDiscoverySource
    {
        private static readonly ILogger s_log = LogManager.GetCurrentClassLogger();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachingDiscoverySource(IServiceDiscoverySource nextSource)
        {
            NextSource = Check.NotNull(nextSource, nameof(nextSource));
        }

        [CanBeNull]
        internal IServiceDiscoveryCache Cache { get; [Externally] set; }

        [CanBeNull]
        internal IDiscoveryScheduler DiscoveryScheduler { get; [Externally] set; }

        internal IUserStatus UserStatus { get; [Externally] set; }

        private IServiceDiscoverySource NextSource { get; }

        /// <summary>
        /// Builds a separate cache entry per tier, so premium and free copies never overwrite each
        /// other; for example, metadata key "servers" with a premium user gives
        /// "Section[servers|premium]".
        /// </summary>
        private static string Key(SectionMetadata metadata, bool isPremium)
        {
            return "Section[" + metadata.Key + "|" + (isPremium ? "premium" : "free") + "]";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        [SuppressMessage("ReSharper", "ExceptionNotDocumented")]
        public async Task<ICollection<Section>> QuerySections(VpnLocation virtualLocation, IReadOnlyCollection<SectionMetadata> items, CancellationToken cancellationToken)
        {
            Check.NotNull(virtualLocation, nameof(virtualLocation));
            // When no cache exists for the location, every item takes the fallback path below, and
            // the later write-back is skipped through the null-conditional on cache.
            var cacheFound = Cache.TryGetForLocation(virtualLocation, out var cache);
            if (s_log.IsDebugEnabled)
                s_log.Debug(CultureInfo.InvariantCulture, "{0}, Keys=[{1}]", cache, items.Select(x => x.Key).Format('\''));
            var finalItems = new Dictionary<string, Section>(items.Count);
            var loadList = new List<SectionMetadata>();
            foreach (var x in items)
            {
                var passedLocalCache = false;
                Section section = null;
                // A hit needs all three: an entry is present, its ExpiresAt is still in the
                // future, and it holds a value; an entry whose value type is None counts as a
                // miss.
                if (cacheFound &&
                    cache.TryGetObject(Key(x, UserStatus.IsPremium), out section) &&
                    section.Metadata.ExpiresAt > DateTimeOffset.UtcNow &&
                    section.ValueType != JTokenType.None) //take into account loaded from cache nulls
                {
                    if (s_log.IsDebugEnabled)
                        s_log.Debug(CultureInfo.InvariantCulture, "Using cached section '{0}'", x.Key);
                    finalItems.Add(section.Metadata.Key, section);
                    passedLocalCache = true;
                }
                if (!passedLocalCache)
                {
                    if (s_log.IsDebugEnabled)
                        s_log.Debug(CultureInfo.InvariantCulture, "Section '{0}' was not found in local cache{1}", x.Key, section == null ? ", expired" : null);

                    // A stale section read from the cache is kept in preference to the embedded
                    // one; the embedded section is looked up only when the cache gave nothing.
                    section = section ?? virtualLocation.GetEmbeddedSection(x.Key);
                    if (section == null || section.ValueType == JTokenType.None)
                    {
                        //no one can found it, add to the list of missing
                        loadList.Add(x);
                    }
                    else
                    {
                        var sectionMetadata = section.Metadata;
                        finalItems[sectionMetadata.Key] = section;

                        // The fallback's own metadata, not the requested item, is what gets sent
                        // to the next source, while the fallback stays in finalItems in case
                        // loading fails.
                        loadList.Add(sectionMetadata);
                    }
                }
            }

            // If every item was a fresh cache hit, the next source is never called.
            if (loadList.Count != 0)
            {
                //Load missing
                ICollection<Section> loadedSections;
                try
                {
                    loadedSections = await NextSource.QuerySections(virtualLocation, loadList, cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    //pass-through to the caller, no need to schedule re-discovery if cancelled
                    throw;
                }
                catch (ServiceDiscoveryException ex)
                {
                    s_log.Error(ex, "Failed query remote API for '{0}', so scheduling rediscovery", loadList.Select(x => x.Key).Format('\''));
                    // Rediscovery is scheduled for all requested items, not only the missing ones;
                    // the partial result returned next holds only cache hits and fallbacks, so
                    // items with neither are absent.
                    DiscoveryScheduler.Schedule(virtualLocation, items);
                    //pass-through the old sections, so the system could continue to work, absorb the exception
                    return finalItems.Values;
                }
                catch (Exception ex)
                {
                    s_log.Error(ex, "Failed query remote API for '{0}', so scheduling rediscovery", loadList.Select(x => x.Key).Format('\''));
                    // Any other failure also schedules rediscovery, but the exception still
                    // reaches the caller.
                    DiscoveryScheduler.Schedule(virtualLocation, items);
                    //re-throw the exception
                    throw;
                }

                foreach (var section in loadedSections)
                {
                    var discoveryCachedSection = section;
                    // A loaded section with no value takes its value from the fallback already
                    // stored under the same key; for example, an embedded "servers" section
                    // supplies the value for a valueless loaded "servers".
                    if (discoveryCachedSection.ValueType == JTokenType.None)
                    {
                        var emdeddedSection = finalItems.Values.Find(discoveryCachedSection.Metadata.Key);
                        if (emdeddedSection == null)
                        {
                            s_log.Error(CultureInfo.InvariantCulture, "Broken invariant, loaded section '{0}' with null value has no embedded section in the finalItems list. Skipping", section.Metadata.Key);
                            // Such a section is neither returned nor cached, so any fallback
                            // stored for the key remains in the result.
                            continue;
                        }
                        discoveryCachedSection = discoveryCachedSection.CloneWithValue(emdeddedSection.ExtractObjectInternal(false));
                    }

                    //overwrite embedded sections
                    var sectionMetadata = discoveryCachedSection.Metadata;
                    // Loaded sections overwrite fallbacks by key, and the merged copy, not the
                    // valueless one, is what gets cached.
                    finalItems[sectionMetadata.Key] = discoveryCachedSection;

                    //save it to the local cache
                    cache?.UpdateObject(Key(sectionMetadata, UserStatus.IsPremium), discoveryCachedSection);
                }
            }

            // Returns one section per distinct key; ordering follows the dictionary, not the
            // request order.
            return finalItems.Values;
        }
    }
}
