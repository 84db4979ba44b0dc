/*
 * Turns a HitType into the lowercase name it is sent as, using a fixed lookup table that is built
 * once and never changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Foundation.Analytics.GA.Builder;
using JetBrains.Annotations;

namespace Foundation.Analytics
{
    internal static class Extensions
    {
        private static readonly ImmutableDictionary<HitType, string> Map = new Dictionary<HitType, string>
        {
            [HitType.PageView] = "pageview",
            [HitType.ScreenView] = "screenview",
            [HitType.Event] = "event",
            [HitType.Transaction] = "transaction",
            [HitType.Item] = "item",
            [HitType.Social] = "social",
            [HitType.Exception] = "exception",
            [HitType.Timing] = "timing"
        }.ToImmutableDictionary();

        [NotNull]
        internal static string ToValue(this HitType type)
        {
            // Only the eight members listed in Map succeed; any other value, such as an integer
            // cast to HitType, throws and carries the offending value.
            if (Map.TryGetValue(type, out var value))
                return value;
            throw new ArgumentOutOfRangeException(nameof(type), type, "HitType is out of range.");
        }
    }
}
