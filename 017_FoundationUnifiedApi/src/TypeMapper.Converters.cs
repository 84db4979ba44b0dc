/*
 * Helper conversions for the mapper: they copy a status's experiments into a dictionary, translate
 * enums by name, by number or bit by bit, add up a bandwidth response's timestamped entries, and
 * provide two four-argument predicates that test a source member. The only shared state is
 * _Logger, which is used when a bandwidth value fails to parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutoMapper;
using AutoMapper.Configuration;
using Foundation.Common.Rpc.Authentication;
using Foundation.Common.Rpc.Authentication.Vpn;
using Foundation.Common.Rpc.Subscription;
using Foundation.Sdk;
using Foundation.UnifiedApi.Rpc;
using NLog;
using Google.Protobuf;

namespace Foundation.UnifiedApi
{
    internal static partial class TypeMapper
    {
        private static Dictionary<string, string> MapExperiments(UserStatus e)
        {
            return e.Experiments.ToDictionary(k => k.Key, v => v.Value);
        }

        private static TDst MapEnum<TSrc, TDst>(TSrc source) where TSrc : Enum where TDst : struct, Enum
        {
            // GetName returns null for a value with no defined name. In that case, and when no
            // destination member matches the name, the result is default(TDst). Matching ignores
            // case, so a source name "Active" also parses into a destination member "ACTIVE".
            var x = Enum.GetName(typeof(TSrc), source);

            if (x != null && Enum.TryParse(x, true, out TDst res)) return res;
            return default(TDst);
        }

        private static TDst EnumValueConverter<TSrc, TDst>(TSrc source) where TSrc : Enum where TDst : struct, Enum
        {
            // By number: the link statuses and DeviceLinkStatus share their values (HTTP codes).
            return (TDst)Enum.ToObject(typeof(TDst), Convert.ToInt32(source, CultureInfo.InvariantCulture));
        }

        private static TDst MapFlags<TDst>(int src) where TDst : Enum
        {
            var res = 0;
            // Only bits that are covered by some defined TDst value are kept. For example, src 11
            // (binary 1011) with members 1 and 2 gives 3.
            foreach (var val in Enum.GetValues(typeof(TDst)))
            {
                var intVal = Convert.ToInt32((Enum)val, CultureInfo.InvariantCulture);
                if ((src & intVal) != 0) res |= intVal;
            }

            return (TDst)Enum.ToObject(typeof(TDst), res);
        }

        private static long ParseBandwidth(BandwidthResponse source)
        {
            var entries = source.Last24Hours;
            if (entries == null || entries.Count == 0)
                return 0;

            // Only keys starting with "_Timestamp_" are counted. Values that fail to parse are
            // logged and skipped, so the total covers only the parsable entries.
            var arr = entries.Where(x => x.Key.StartsWith("_Timestamp_", StringComparison.Ordinal)).Select(x => x.Value)
                .ToArray();

            var total = 0L;
            foreach (var str in arr)
                if (long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out var bytes))
                {
                    total += bytes;
                }
                else
                {
                    _Logger.Error(CultureInfo.InvariantCulture, "Unable to parse bandwidth as a 64-bit integer: {0}", str);
                }

            return total;
        }

        internal static bool MapNotNull(object src, object dst, object srcMember, object dstMember)
        {
            return srcMember != null;
        }

        internal static bool MapEnumValuesByName(object src, object dst, object srcMember, object dstMember)
        {
            // Unlike MapEnum, this name comparison is case-sensitive.
            return Enum.IsDefined(srcMember.GetType(), srcMember) &&
                   Enum.GetNames(dstMember.GetType()).Contains(srcMember.ToString());
        }
    }
}
