/*
 * Translates a HitType enum member into the lowercase string that the builder's HitType extension
 * stores as the hit type parameter; the lookup table is built once when the class is first used,
 * and GetValue reads it.
 */
using System;
using System.Collections.Immutable;

namespace Foundation.Analytics.GA.Builder
{
    internal static class HitTypeExtensions
    {
        private static readonly ImmutableDictionary<HitType, string> Values = new System.Collections.Generic.Dictionary<HitType, string>
        {
            [ HitType.PageView ] = "pageview",
            [ HitType.ScreenView ] = "screenview",
            [ HitType.Event ] = "event",
            [ HitType.Transaction ] = "transaction",
            [ HitType.Item ] = "item",
            [ HitType.Social ] = "social",
            [ HitType.Exception ] = "exception",
            [ HitType.Timing ] = "timing"
        }.ToImmutableDictionary();

        internal static string GetValue( this HitType type )
        {
            if ( Values.TryGetValue( type, out var value ) )
            {
                return value;
            }
            else
            {
                // Any value missing from the table, such as an integer cast to HitType or a member
                // with no entry, throws here rather than yielding a default string.
                throw new ArgumentOutOfRangeException( nameof( type ), type, "The hit type is not mapped." );
            }
        }
    }
}
