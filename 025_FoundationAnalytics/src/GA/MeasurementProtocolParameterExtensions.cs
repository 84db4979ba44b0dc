/*
 * Translates each measurement protocol parameter into its short query name, such as ClientID to
 * "cid", and looks up an optional maximum length for that parameter's value. Both lookups use
 * immutable dictionaries that are built once, when the class is first touched, and are never
 * changed afterwards. ToPlainText reads the name table and throws when a parameter has no row
 * there. GetContentSize reads the size table and returns zero when a parameter has no row. The two
 * tables are independent: every key in the size table also appears in the name table, but many
 * named parameters, such as TrackingID, QueueTime, HitType, the transaction amounts and all custom
 * metrics, have no size entry. Each table is filled through a collection initializer, which calls
 * Dictionary.Add for every row. A repeated key therefore throws while the static fields are being
 * initialized, and the class becomes unusable, so each enum member must appear at most once in
 * each table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Foundation.Analytics.GA.Builder;
using JetBrains.Annotations;

namespace Foundation.Analytics.GA
{
    /// <summary>
    /// Extensions to work with the measurement protocol params. Be sure to keep in sync with
    /// https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters
    /// </summary>
    internal static class MeasurementProtocolParameterExtensions
    {
        /// <summary>
        /// Representation of the GA parameter constants written as plain text.
        /// </summary>
        [NotNull]
        private static readonly ImmutableDictionary<MeasurementProtocolParameter, string> StringRepresentations =
            new Dictionary<MeasurementProtocolParameter, string>
            {
                {MeasurementProtocolParameter.ProtocolVersion, "v"},
                {MeasurementProtocolParameter.TrackingID, "tid"},
                {MeasurementProtocolParameter.AnonymizeIP, "aip"},
                {MeasurementProtocolParameter.DataSource, "ds"},
                {MeasurementProtocolParameter.QueueTime, "qt"},
                {MeasurementProtocolParameter.CacheBuster, "z"},
                {MeasurementProtocolParameter.ClientID, "cid"},
                {MeasurementProtocolParameter.UserID, "uid"},
                {MeasurementProtocolParameter.SessionControl, "sc"},
                {MeasurementProtocolParameter.IPOverride, "uip"},
                {MeasurementProtocolParameter.UserAgentOverride, "ua"},
                {MeasurementProtocolParameter.GeographicalOverride, "geoid"},
                {MeasurementProtocolParameter.DocumentReferrer, "dr"},
                {MeasurementProtocolParameter.CampaignName, "cn"},
                {MeasurementProtocolParameter.CampaignSource, "cs"},
                {MeasurementProtocolParameter.CampaignMedium, "cm"},
                {MeasurementProtocolParameter.CampaignKeyword, "ck"},
                {MeasurementProtocolParameter.CampaignContent, "cc"},
                {MeasurementProtocolParameter.CampaignID, "ci"},
                {MeasurementProtocolParameter.GoogleAdsID, "gclid"},
                {MeasurementProtocolParameter.GoogleDisplayAdsID, "dclid"},
                {MeasurementProtocolParameter.ScreenResolution, "sr"},
                {MeasurementProtocolParameter.ViewportSize, "vp"},
                {MeasurementProtocolParameter.DocumentEncoding, "de"},
                {MeasurementProtocolParameter.ScreenColors, "sd"},
                {MeasurementProtocolParameter.UserLanguage, "ul"},
                {MeasurementProtocolParameter.JavaEnabled, "je"},
                {MeasurementProtocolParameter.FlashVersion, "fl"},
                {MeasurementProtocolParameter.HitType, "t"},
                {MeasurementProtocolParameter.NonInteractionHit, "ni"},
                {MeasurementProtocolParameter.DocumentLocationUrl, "dl"},
                {MeasurementProtocolParameter.DocumentHostName, "dh"},
                {MeasurementProtocolParameter.DocumentPath, "dp"},
                {MeasurementProtocolParameter.DocumentTitle, "dt"},
                {MeasurementProtocolParameter.ScreenName, "cd"},
                {MeasurementProtocolParameter.ContentGroup1, "cg1"},
                {MeasurementProtocolParameter.ContentGroup2, "cg2"},
                {MeasurementProtocolParameter.ContentGroup3, "cg3"},
                {MeasurementProtocolParameter.ContentGroup4, "cg4"},
                {MeasurementProtocolParameter.ContentGroup5, "cg5"},
                {MeasurementProtocolParameter.LinkID, "linkid"},
                {MeasurementProtocolParameter.ApplicationName, "an"},
                {MeasurementProtocolParameter.ApplicationID, "aid"},
                {MeasurementProtocolParameter.ApplicationVersion, "av"},
                {MeasurementProtocolParameter.ApplicationInstallerID, "aiid"},
                {MeasurementProtocolParameter.EventCategory, "ec"},
                {MeasurementProtocolParameter.EventAction, "ea"},
                {MeasurementProtocolParameter.EventLabel, "el"},
                {MeasurementProtocolParameter.EventValue, "ev"},
                {MeasurementProtocolParameter.TransactionID, "ti"},
                {MeasurementProtocolParameter.TransactionAffiliation, "ta"},
                {MeasurementProtocolParameter.TransactionRevenue, "tr"},
                {MeasurementProtocolParameter.TransactionShipping, "ts"},
                {MeasurementProtocolParameter.TransactionTax, "tt"},
                {MeasurementProtocolParameter.ItemName, "in"},
                {MeasurementProtocolParameter.ItemPrice, "ip"},
                {MeasurementProtocolParameter.ItemQuantity, "iq"},
                {MeasurementProtocolParameter.ItemCode, "ic"},
                {MeasurementProtocolParameter.ItemCategory, "iv"},
                {MeasurementProtocolParameter.SocialNetwork, "sn"},
                {MeasurementProtocolParameter.SocialAction, "sa"},
                {MeasurementProtocolParameter.SocialActionTarget, "st"},
                {MeasurementProtocolParameter.UserTimingCategory, "utc"},
                {MeasurementProtocolParameter.UserTimingVariableName, "utv"},
                {MeasurementProtocolParameter.UserTimingTime, "utt"},
                {MeasurementProtocolParameter.UserTimingLabel, "utl"},
                {MeasurementProtocolParameter.PageLoadTime, "plt"},
                {MeasurementProtocolParameter.DnsTime, "dns"},
                {MeasurementProtocolParameter.PageDownloadTime, "pdt"},
                {MeasurementProtocolParameter.RedirectResponseTime, "rrt"},
                {MeasurementProtocolParameter.TcpConnectTime, "tcp"},
                {MeasurementProtocolParameter.ServerResponseTime, "srt"},
                {MeasurementProtocolParameter.DomInteractiveTime, "dit"},
                {MeasurementProtocolParameter.ContentLoadTime, "clt"},
                {MeasurementProtocolParameter.ExceptionDescription, "exd"},
                {MeasurementProtocolParameter.IsExceptionFatal, "exf"},
                {MeasurementProtocolParameter.CustomDimension1, "cd1"},
                {MeasurementProtocolParameter.CustomDimension2, "cd2"},
                {MeasurementProtocolParameter.CustomDimension3, "cd3"},
                {MeasurementProtocolParameter.CustomDimension4, "cd4"},
                {MeasurementProtocolParameter.CustomDimension5, "cd5"},
                {MeasurementProtocolParameter.CustomDimension6, "cd6"},
                {MeasurementProtocolParameter.CustomDimension7, "cd7"},
                {MeasurementProtocolParameter.CustomDimension8, "cd8"},
                {MeasurementProtocolParameter.CustomDimension9, "cd9"},
                {MeasurementProtocolParameter.CustomDimension10, "cd10"},
                {MeasurementProtocolParameter.CustomDimension11, "cd11"},
                {MeasurementProtocolParameter.CustomDimension12, "cd12"},
                {MeasurementProtocolParameter.CustomDimension13, "cd13"},
                {MeasurementProtocolParameter.CustomDimension14, "cd14"},
                {MeasurementProtocolParameter.CustomDimension15, "cd15"},
                {MeasurementProtocolParameter.CustomDimension16, "cd16"},
                {MeasurementProtocolParameter.CustomDimension17, "cd17"},
                {MeasurementProtocolParameter.CustomDimension18, "cd18"},
                {MeasurementProtocolParameter.CustomDimension19, "cd19"},
                {MeasurementProtocolParameter.CustomDimension20, "cd20"},
                {MeasurementProtocolParameter.CustomMetric1, "cm1"},
                {MeasurementProtocolParameter.CustomMetric2, "cm2"},
                {MeasurementProtocolParameter.CustomMetric3, "cm3"},
                {MeasurementProtocolParameter.CustomMetric4, "cm4"},
                {MeasurementProtocolParameter.CustomMetric5, "cm5"},
                {MeasurementProtocolParameter.CustomMetric6, "cm6"},
                {MeasurementProtocolParameter.CustomMetric7, "cm7"},
                {MeasurementProtocolParameter.CustomMetric8, "cm8"},
                {MeasurementProtocolParameter.CustomMetric9, "cm9"},
                {MeasurementProtocolParameter.CustomMetric10, "cm10"},
                {MeasurementProtocolParameter.CustomMetric11, "cm11"},
                {MeasurementProtocolParameter.CustomMetric12, "cm12"},
                {MeasurementProtocolParameter.CustomMetric13, "cm13"},
                {MeasurementProtocolParameter.CustomMetric14, "cm14"},
                {MeasurementProtocolParameter.CustomMetric15, "cm15"},
                {MeasurementProtocolParameter.CustomMetric16, "cm16"},
                {MeasurementProtocolParameter.CustomMetric17, "cm17"},
                {MeasurementProtocolParameter.CustomMetric18, "cm18"},
                {MeasurementProtocolParameter.CustomMetric19, "cm19"},
                {MeasurementProtocolParameter.CustomMetric20, "cm20"},
                {MeasurementProtocolParameter.ExperimentID, "xid"},
                {MeasurementProtocolParameter.ExperimentVariant, "xvar"}
            }.ToImmutableDictionary();

        /// <summary>
        /// Maximum size of the values entered per parameter per key.
        /// see https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters#ua
        /// </summary>
        [NotNull]
        private static readonly ImmutableDictionary<MeasurementProtocolParameter, int> ParameterContentSize =
            new Dictionary<MeasurementProtocolParameter, int>
            {
                {MeasurementProtocolParameter.DocumentReferrer, 2048},
                {MeasurementProtocolParameter.CampaignName, 100},
                {MeasurementProtocolParameter.CampaignSource, 100},
                {MeasurementProtocolParameter.CampaignMedium, 50},
                {MeasurementProtocolParameter.CampaignKeyword, 500},
                {MeasurementProtocolParameter.CampaignContent, 500},
                {MeasurementProtocolParameter.CampaignID, 100},
                {MeasurementProtocolParameter.ScreenResolution, 20},
                {MeasurementProtocolParameter.ViewportSize, 20},
                {MeasurementProtocolParameter.DocumentEncoding, 20},
                {MeasurementProtocolParameter.ScreenColors, 20},
                {MeasurementProtocolParameter.UserLanguage, 20},
                {MeasurementProtocolParameter.FlashVersion, 20},
                {MeasurementProtocolParameter.DocumentLocationUrl, 2048},
                {MeasurementProtocolParameter.DocumentHostName, 100},
                {MeasurementProtocolParameter.DocumentPath, 2048},
                {MeasurementProtocolParameter.DocumentTitle, 1500},
                {MeasurementProtocolParameter.ScreenName, 2048},
                {MeasurementProtocolParameter.ContentGroup1, 100},
                {MeasurementProtocolParameter.ContentGroup2, 100},
                {MeasurementProtocolParameter.ContentGroup3, 100},
                {MeasurementProtocolParameter.ContentGroup4, 100},
                {MeasurementProtocolParameter.ContentGroup5, 100},
                {MeasurementProtocolParameter.ApplicationName, 100},
                {MeasurementProtocolParameter.ApplicationID, 150},
                {MeasurementProtocolParameter.ApplicationVersion, 100},
                {MeasurementProtocolParameter.ApplicationInstallerID, 150},
                {MeasurementProtocolParameter.EventCategory, 150},
                {MeasurementProtocolParameter.EventAction, 500},
                {MeasurementProtocolParameter.EventLabel, 500},
                {MeasurementProtocolParameter.TransactionID, 500},
                {MeasurementProtocolParameter.TransactionAffiliation, 500},
                {MeasurementProtocolParameter.ItemName, 500},
                {MeasurementProtocolParameter.ItemCode, 500},
                {MeasurementProtocolParameter.ItemCategory, 500},
                {MeasurementProtocolParameter.SocialNetwork, 50},
                {MeasurementProtocolParameter.SocialAction, 50},
                {MeasurementProtocolParameter.SocialActionTarget, 2048},
                {MeasurementProtocolParameter.UserTimingCategory, 150},
                {MeasurementProtocolParameter.UserTimingVariableName, 500},
                {MeasurementProtocolParameter.UserTimingLabel, 500},
                {MeasurementProtocolParameter.ExceptionDescription, 150},
                {MeasurementProtocolParameter.CustomDimension1, 150},
                {MeasurementProtocolParameter.CustomDimension2, 150},
                {MeasurementProtocolParameter.CustomDimension3, 150},
                {MeasurementProtocolParameter.CustomDimension4, 150},
                {MeasurementProtocolParameter.CustomDimension5, 150},
                {MeasurementProtocolParameter.CustomDimension6, 150},
                {MeasurementProtocolParameter.CustomDimension7, 150},
                {MeasurementProtocolParameter.CustomDimension8, 150},
                {MeasurementProtocolParameter.CustomDimension9, 150},
                {MeasurementProtocolParameter.CustomDimension10, 150},
                {MeasurementProtocolParameter.CustomDimension11, 150},
                {MeasurementProtocolParameter.CustomDimension12, 150},
                {MeasurementProtocolParameter.CustomDimension13, 150},
                {MeasurementProtocolParameter.CustomDimension14, 150},
                {MeasurementProtocolParameter.CustomDimension15, 150},
                {MeasurementProtocolParameter.CustomDimension16, 150},
                {MeasurementProtocolParameter.CustomDimension17, 150},
                {MeasurementProtocolParameter.CustomDimension18, 150},
                {MeasurementProtocolParameter.CustomDimension19, 150},
                {MeasurementProtocolParameter.CustomDimension20, 150},
                {MeasurementProtocolParameter.ExperimentID, 40}
            }.ToImmutableDictionary();

        /// <summary>
        /// Returns the short parameter name for a parameter by looking it up in the name table
        /// built above. For example, ProtocolVersion gives "v", CustomDimension12 gives "cd12" and
        /// ExperimentVariant gives "xvar". The name is returned exactly as stored, with no escaping
        /// or casing applied. NoInlining tells the JIT to keep this as a real call rather than
        /// copying its body into each caller. Because an unmapped value throws instead of producing
        /// an empty or guessed name, every parameter passed here must have a row in the name table.
        /// </summary>
        [NotNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ToPlainText(this MeasurementProtocolParameter e)
        {
            // TryGetValue finds and reads the entry in a single lookup. A mapped parameter
            // therefore never reaches the exception below, and only an unmapped one falls through.
            // An enum value cast from an integer outside the declared members is unmapped, and so
            // is any member that has no row in the table.
            if (StringRepresentations.TryGetValue(e, out var result))
            {
                // The string comes straight from the immutable table. Every call for the same
                // parameter yields an equal value, for example "ec" for EventCategory each time.
                return result;
            }

            // An unmapped parameter ends up here. The exception names the argument "e" and carries
            // the offending enum value as its ActualValue, together with the fixed message text.
            // Any code that builds a request from several parameters stops at the first one that
            // cannot be named.
            throw new ArgumentOutOfRangeException(nameof(e), e, @"Failed to convert value to plain text");
        }

        /// <summary>
        /// Returns the maximum content length recorded for a parameter in the size table.
        /// Parameters without an entry get zero. For example, DocumentTitle gives 1500,
        /// CampaignMedium gives 50, ExperimentID gives 40 and TrackingID gives 0. No row in the
        /// table stores zero, so a result of zero always means that no limit is recorded for that
        /// parameter. It never means a limit of zero characters. The number is returned as stored,
        /// and this method neither measures nor trims any value itself. Unlike ToPlainText, this
        /// lookup never throws, even for enum values outside the declared members.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetContentSize(this MeasurementProtocolParameter e)
        {
            // The conditional expression turns a missed lookup into 0 instead of an exception.
            // Callers should check for zero before treating the result as a length cap; otherwise
            // a missing entry would cap every value at nothing. For instance, CustomDimension7
            // returns 150 through the TryGetValue branch, while CustomMetric7, which has no size
            // row, returns 0 through the fallback.
            return ParameterContentSize.TryGetValue(e, out var result) ? result : 0;
        }
    }
}
