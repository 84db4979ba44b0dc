/*
 * Turns a JSON object of named sections into Section instances. TryGetSection fetches one section
 * by key, and EnumerateSections walks every property. Both rely on TryCreateSection for validation
 * and construction. A section is accepted only when its body is an object that holds an object
 * under the paramsToken entry. Each accepted section gets metadata that expires fifteen minutes
 * after it is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Foundation.Common;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers
{
            internal static class ServiceDiscoveryDocument
    {
                        internal const string SectionsKey = "sections";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        [MethodImpl(MethodImplOptions.NoInlining)]
                                public static bool TryGetSection(JObject sections, string key, out Section section)
        {
                        // The key match ignores case, so "Foo" also finds "foo". A missing key, a
                        // non-object value or a failed build all reach the false path, which
                        // leaves section null.
                        if (sections.TryGetValue(key, StringComparison.OrdinalIgnoreCase, out JToken token) &&
                token.Type == JTokenType.Object &&
                TryCreateSection(key, (JObject)token, out section))
            {
                return true;
            }

            section = null;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
                        public static IEnumerable<Section> EnumerateSections(JObject sections)
        {
                                    // Enumeration is lazy through yield, so sections are validated
                                    // and built only as the caller iterates.
                                    foreach (JProperty jsonSection in sections.Properties())
            {
                                                // A non-object value is logged as a warning and
                                                // skipped, so one bad entry does not stop the rest.
                                                if (jsonSection.Value.Type != JTokenType.Object)
                {
                                        Logger.Warn(CultureInfo.InvariantCulture, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(195366), jsonSection.Name);
                    continue;
                }

                                string name = jsonSection.Name;
                JObject body = (JObject)jsonSection.Value;

                if (TryCreateSection(name, body, out Section section))
                {
                    yield return section;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
                        public static bool TryCreateSection(string key, JObject body, out Section section)
        {
                        JToken paramsToken = body[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6804)];
            // A missing or non-object paramsToken rejects the section with an error log instead of
            // throwing.
            if (paramsToken == null || paramsToken.Type != JTokenType.Object)
            {
                                Logger.Error(CultureInfo.InvariantCulture, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6816), key, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6804));
                section = null;
                return false;
            }

                        SectionMetadata metaData = SectionMetadata.Create(key, paramsToken);
            // Expiry is stamped at build time. A section built at 12:00 UTC expires at 12:15 UTC.
            metaData.ExpiresAt = (TimeOffset)(DateTimeOffset.UtcNow + TimeSpan.FromMinutes(15));

                        JToken resources = body[UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6962)];
            // A missing resources entry is tolerated: only a trace is logged, and Section receives
            // null.
            if (resources == null)
            {
                                Logger.Trace(CultureInfo.InvariantCulture, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6976), key, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(6962));
            }

            section = new Section(metaData, resources);
            return true;
        }
    }
}
