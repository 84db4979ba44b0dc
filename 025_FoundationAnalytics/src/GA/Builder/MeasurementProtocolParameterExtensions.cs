/*
 * Translates MeasurementProtocolParameter values into the short names and maximum lengths kept in
 * two static lookup tables. GetParameterName reads the name table and GetLengthConstraint reads
 * the length table, and both are extension methods on the enum. The two tables are independent: a
 * parameter can have a name without a length entry, as ItemPrice, ItemQuantity and HitType do, but
 * looking up a name for a parameter absent from the name table throws. Both tables are built once,
 * when the class is first used, and are read-only after that, so adding a parameter means editing
 * the matching table entries here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Foundation.Analytics.GA.Builder
{
    /// <summary>
    /// Provides helper functions for <see cref="MeasurementProtocolParameter"/>.
    /// </summary>
    internal static class MeasurementProtocolParameterExtensions
    {
        #region Lookup tables

        /// <summary>
        /// Maps each parameter to the short key it is sent under, such as TransactionID to "ti" and
        /// ItemCategory to "iv". The entries are added to a mutable Dictionary first and then
        /// copied with ToImmutableDictionary, so the table cannot change after the class is
        /// initialized. A repeated key in the initializer makes Dictionary.Add throw during static
        /// initialization, which surfaces as a TypeInitializationException and leaves every method
        /// of this class unusable. Values are not checked for uniqueness: ScreenName maps to "cd"
        /// while CustomDimension1 maps to "cd1", and only the keys have to differ.
        /// </summary>
        private static readonly ImmutableDictionary<MeasurementProtocolParameter, string> ParameterNames = new Dictionary
            <MeasurementProtocolParameter, string>
        {
            { MeasurementProtocolParameter.ProtocolVersion, "v" },
            { MeasurementProtocolParameter.TrackingID, "tid" },
            { MeasurementProtocolParameter.AnonymizeIP, "aip" },
            { MeasurementProtocolParameter.DataSource, "ds" },
            { MeasurementProtocolParameter.QueueTime, "qt" },
            { MeasurementProtocolParameter.CacheBuster, "z" },
            { MeasurementProtocolParameter.ClientID, "cid" },
            { MeasurementProtocolParameter.UserID, "uid" },
            { MeasurementProtocolParameter.SessionControl, "sc" },
            { MeasurementProtocolParameter.IPOverride, "uip" },
            { MeasurementProtocolParameter.UserAgentOverride, "ua" },
            { MeasurementProtocolParameter.GeographicalOverride, "geoid" },
            { MeasurementProtocolParameter.CampaignName, "cn" },
            { MeasurementProtocolParameter.CampaignSource, "cs" },
            { MeasurementProtocolParameter.CampaignMedium, "cm" },
            { MeasurementProtocolParameter.CampaignKeyword, "ck" },
            { MeasurementProtocolParameter.CampaignContent, "cc" },
            { MeasurementProtocolParameter.CampaignID, "ci" },
            { MeasurementProtocolParameter.GoogleAdsID, "gclid" },
            { MeasurementProtocolParameter.GoogleDisplayAdsID, "dclid" },
            { MeasurementProtocolParameter.ScreenResolution, "sr" },
            { MeasurementProtocolParameter.ViewportSize, "vp" },
            { MeasurementProtocolParameter.DocumentEncoding, "de" },
            { MeasurementProtocolParameter.ScreenColors, "sd" },
            { MeasurementProtocolParameter.UserLanguage, "ul" },
            { MeasurementProtocolParameter.JavaEnabled, "je" },
            { MeasurementProtocolParameter.FlashVersion, "fl" },
            { MeasurementProtocolParameter.HitType, "t" },
            { MeasurementProtocolParameter.NonInteractionHit, "ni" },
            { MeasurementProtocolParameter.DocumentLocationUrl, "dl" },
            { MeasurementProtocolParameter.DocumentHostName, "dh" },
            { MeasurementProtocolParameter.DocumentPath, "dp" },
            { MeasurementProtocolParameter.DocumentTitle, "dt" },
            { MeasurementProtocolParameter.ScreenName, "cd" },
            { MeasurementProtocolParameter.ContentGroup1, "cg1" },
            { MeasurementProtocolParameter.ContentGroup2, "cg2" },
            { MeasurementProtocolParameter.ContentGroup3, "cg3" },
            { MeasurementProtocolParameter.ContentGroup4, "cg4" },
            { MeasurementProtocolParameter.ContentGroup5, "cg5" },
            { MeasurementProtocolParameter.LinkID, "linkid" },
            { MeasurementProtocolParameter.ApplicationName, "an" },
            { MeasurementProtocolParameter.ApplicationID, "aid" },
            { MeasurementProtocolParameter.ApplicationVersion, "av" },
            { MeasurementProtocolParameter.ApplicationInstallerID, "aiid" },
            { MeasurementProtocolParameter.EventCategory, "ec" },
            { MeasurementProtocolParameter.EventAction, "ea" },
            { MeasurementProtocolParameter.EventLabel, "el" },
            { MeasurementProtocolParameter.EventValue, "ev" },
            { MeasurementProtocolParameter.TransactionID, "ti" },
            { MeasurementProtocolParameter.TransactionAffiliation, "ta" },
            { MeasurementProtocolParameter.TransactionRevenue, "tr" },
            { MeasurementProtocolParameter.TransactionShipping, "ts" },
            { MeasurementProtocolParameter.TransactionTax, "tt" },
            { MeasurementProtocolParameter.ItemName, "in" },
            { MeasurementProtocolParameter.ItemPrice, "ip" },
            { MeasurementProtocolParameter.ItemQuantity, "iq" },
            { MeasurementProtocolParameter.ItemCode, "ic" },
            { MeasurementProtocolParameter.ItemCategory, "iv" },
            { MeasurementProtocolParameter.SocialNetwork, "sn" },
            { MeasurementProtocolParameter.SocialAction, "sa" },
            { MeasurementProtocolParameter.SocialActionTarget, "st" },
            { MeasurementProtocolParameter.UserTimingCategory, "utc" },
            { MeasurementProtocolParameter.UserTimingVariableName, "utv" },
            { MeasurementProtocolParameter.UserTimingTime, "utt" },
            { MeasurementProtocolParameter.UserTimingLabel, "utl" },
            { MeasurementProtocolParameter.PageLoadTime, "plt" },
            { MeasurementProtocolParameter.DnsTime, "dns" },
            { MeasurementProtocolParameter.PageDownloadTime, "pdt" },
            { MeasurementProtocolParameter.RedirectResponseTime, "rrt" },
            { MeasurementProtocolParameter.TcpConnectTime, "tcp" },
            { MeasurementProtocolParameter.ServerResponseTime, "srt" },
            { MeasurementProtocolParameter.DomInteractiveTime, "dit" },
            { MeasurementProtocolParameter.ContentLoadTime, "clt" },
            { MeasurementProtocolParameter.ExceptionDescription, "exd" },
            { MeasurementProtocolParameter.IsExceptionFatal, "exf" },
            { MeasurementProtocolParameter.CustomDimension1, "cd1" },
            { MeasurementProtocolParameter.CustomDimension2, "cd2" },
            { MeasurementProtocolParameter.CustomDimension3, "cd3" },
            { MeasurementProtocolParameter.CustomDimension4, "cd4" },
            { MeasurementProtocolParameter.CustomDimension5, "cd5" },
            { MeasurementProtocolParameter.CustomDimension6, "cd6" },
            { MeasurementProtocolParameter.CustomDimension7, "cd7" },
            { MeasurementProtocolParameter.CustomDimension8, "cd8" },
            { MeasurementProtocolParameter.CustomDimension9, "cd9" },
            { MeasurementProtocolParameter.CustomDimension10, "cd10" },
            { MeasurementProtocolParameter.CustomDimension11, "cd11" },
            { MeasurementProtocolParameter.CustomDimension12, "cd12" },
            { MeasurementProtocolParameter.CustomDimension13, "cd13" },
            { MeasurementProtocolParameter.CustomDimension14, "cd14" },
            { MeasurementProtocolParameter.CustomDimension15, "cd15" },
            { MeasurementProtocolParameter.CustomDimension16, "cd16" },
            { MeasurementProtocolParameter.CustomDimension17, "cd17" },
            { MeasurementProtocolParameter.CustomDimension18, "cd18" },
            { MeasurementProtocolParameter.CustomDimension19, "cd19" },
            { MeasurementProtocolParameter.CustomDimension20, "cd20" },
            { MeasurementProtocolParameter.CustomMetric1, "cm1" },
            { MeasurementProtocolParameter.CustomMetric2, "cm2" },
            { MeasurementProtocolParameter.CustomMetric3, "cm3" },
            { MeasurementProtocolParameter.CustomMetric4, "cm4" },
            { MeasurementProtocolParameter.CustomMetric5, "cm5" },
            { MeasurementProtocolParameter.CustomMetric6, "cm6" },
            { MeasurementProtocolParameter.CustomMetric7, "cm7" },
            { MeasurementProtocolParameter.CustomMetric8, "cm8" },
            { MeasurementProtocolParameter.CustomMetric9, "cm9" },
            { MeasurementProtocolParameter.CustomMetric10, "cm10" },
            { MeasurementProtocolParameter.CustomMetric11, "cm11" },
            { MeasurementProtocolParameter.CustomMetric12, "cm12" },
            { MeasurementProtocolParameter.CustomMetric13, "cm13" },
            { MeasurementProtocolParameter.CustomMetric14, "cm14" },
            { MeasurementProtocolParameter.CustomMetric15, "cm15" },
            { MeasurementProtocolParameter.CustomMetric16, "cm16" },
            { MeasurementProtocolParameter.CustomMetric17, "cm17" },
            { MeasurementProtocolParameter.CustomMetric18, "cm18" },
            { MeasurementProtocolParameter.CustomMetric19, "cm19" },
            { MeasurementProtocolParameter.CustomMetric20, "cm20" },
            { MeasurementProtocolParameter.ExperimentID, "xid" },
            { MeasurementProtocolParameter.ExperimentVariant, "xvar" }
        }.ToImmutableDictionary();

        /// <summary>
        /// Holds the maximum length for the parameters that have one, built the same way as
        /// ParameterNames and therefore also fixed once initialized. Only string-like parameters
        /// appear here; numeric and flag parameters such as ItemPrice, EventValue, QueueTime or
        /// AnonymizeIP have no entry. For example, all four string values that ItemHitBuilder sets
        /// (TransactionID, ItemName, ItemCode and ItemCategory) are listed with 500, while
        /// CampaignMedium is 50 and DocumentLocationUrl is 2048. Every listed limit is positive,
        /// and GetLengthConstraint depends on that to keep its zero result distinct from a real
        /// limit.
        /// </summary>
        private static readonly ImmutableDictionary<MeasurementProtocolParameter, int> LengthConstraints
            = new Dictionary<MeasurementProtocolParameter, int>
        {
            { MeasurementProtocolParameter.CampaignName, 100 },
            { MeasurementProtocolParameter.CampaignSource, 100 },
            { MeasurementProtocolParameter.CampaignMedium, 50 },
            { MeasurementProtocolParameter.CampaignKeyword, 500 },
            { MeasurementProtocolParameter.CampaignContent, 500 },
            { MeasurementProtocolParameter.CampaignID, 100 },
            { MeasurementProtocolParameter.ScreenResolution, 20 },
            { MeasurementProtocolParameter.ViewportSize, 20 },
            { MeasurementProtocolParameter.DocumentEncoding, 20 },
            { MeasurementProtocolParameter.ScreenColors, 20 },
            { MeasurementProtocolParameter.UserLanguage, 20 },
            { MeasurementProtocolParameter.FlashVersion, 20 },
            { MeasurementProtocolParameter.DocumentLocationUrl, 2048 },
            { MeasurementProtocolParameter.DocumentHostName, 100 },
            { MeasurementProtocolParameter.DocumentPath, 2048 },
            { MeasurementProtocolParameter.DocumentTitle, 1500 },
            { MeasurementProtocolParameter.ScreenName, 2048 },
            { MeasurementProtocolParameter.ContentGroup1, 100 },
            { MeasurementProtocolParameter.ContentGroup2, 100 },
            { MeasurementProtocolParameter.ContentGroup3, 100 },
            { MeasurementProtocolParameter.ContentGroup4, 100 },
            { MeasurementProtocolParameter.ContentGroup5, 100 },
            { MeasurementProtocolParameter.ApplicationName, 100 },
            { MeasurementProtocolParameter.ApplicationID, 150 },
            { MeasurementProtocolParameter.ApplicationVersion, 100 },
            { MeasurementProtocolParameter.ApplicationInstallerID, 150 },
            { MeasurementProtocolParameter.EventCategory, 150 },
            { MeasurementProtocolParameter.EventAction, 500 },
            { MeasurementProtocolParameter.EventLabel, 500 },
            { MeasurementProtocolParameter.TransactionID, 500 },
            { MeasurementProtocolParameter.TransactionAffiliation, 500 },
            { MeasurementProtocolParameter.ItemName, 500 },
            { MeasurementProtocolParameter.ItemCode, 500 },
            { MeasurementProtocolParameter.ItemCategory, 500 },
            { MeasurementProtocolParameter.SocialNetwork, 50 },
            { MeasurementProtocolParameter.SocialAction, 50 },
            { MeasurementProtocolParameter.SocialActionTarget, 2048 },
            { MeasurementProtocolParameter.UserTimingCategory, 150 },
            { MeasurementProtocolParameter.UserTimingVariableName, 500 },
            { MeasurementProtocolParameter.UserTimingLabel, 500 },
            { MeasurementProtocolParameter.ExceptionDescription, 150 },
            { MeasurementProtocolParameter.CustomDimension1, 150 },
            { MeasurementProtocolParameter.CustomDimension2, 150 },
            { MeasurementProtocolParameter.CustomDimension3, 150 },
            { MeasurementProtocolParameter.CustomDimension4, 150 },
            { MeasurementProtocolParameter.CustomDimension5, 150 },
            { MeasurementProtocolParameter.CustomDimension6, 150 },
            { MeasurementProtocolParameter.CustomDimension7, 150 },
            { MeasurementProtocolParameter.CustomDimension8, 150 },
            { MeasurementProtocolParameter.CustomDimension9, 150 },
            { MeasurementProtocolParameter.CustomDimension10, 150 },
            { MeasurementProtocolParameter.CustomDimension11, 150 },
            { MeasurementProtocolParameter.CustomDimension12, 150 },
            { MeasurementProtocolParameter.CustomDimension13, 150 },
            { MeasurementProtocolParameter.CustomDimension14, 150 },
            { MeasurementProtocolParameter.CustomDimension15, 150 },
            { MeasurementProtocolParameter.CustomDimension16, 150 },
            { MeasurementProtocolParameter.CustomDimension17, 150 },
            { MeasurementProtocolParameter.CustomDimension18, 150 },
            { MeasurementProtocolParameter.CustomDimension19, 150 },
            { MeasurementProtocolParameter.CustomDimension20, 150 },
            { MeasurementProtocolParameter.ExperimentID, 40 }
        }.ToImmutableDictionary();

        #endregion

        /// <summary>
        /// Returns the short key for a parameter by looking it up in ParameterNames, for example
        /// "in" for ItemName or "cd7" for CustomDimension7. Unlike GetLengthConstraint it has no
        /// fallback value, so a parameter missing from the table is an error rather than a silent
        /// default.
        /// </summary>
        internal static string GetParameterName(this MeasurementProtocolParameter parameter)
        {
            // TryGetValue does the lookup and the existence check in one step, so the key is
            // searched only once instead of calling ContainsKey and then the indexer.
            if (ParameterNames.TryGetValue(parameter, out var value))
                return value;

            // Reached for any enum value without a table entry, including a value cast from an
            // integer that names no member. The exception carries the parameter name, the
            // offending value and a message, so an enum member added without a table entry fails
            // on its first lookup instead of being sent under a wrong or empty key.
            throw new ArgumentOutOfRangeException(
                nameof(parameter),
                parameter,
                $"Could not retrieve name for parameter {parameter}.");
        }

        /// <summary>
        /// Returns the maximum length listed for a parameter in LengthConstraints, or 0 when the
        /// parameter has no entry. For example, ExperimentID gives 40, UserLanguage gives 20 and
        /// ItemQuantity gives 0. This method never throws for a missing entry, which is the
        /// opposite of GetParameterName.
        /// </summary>
        internal static int GetLengthConstraint(this MeasurementProtocolParameter parameter)
        {
            // A found entry is returned as stored. Because every stored limit is positive, a
            // caller can treat any nonzero result as a real limit.
            if (LengthConstraints.TryGetValue(parameter, out var result))
                return result;
            // Zero is the shared result for every parameter without a listed limit, so it cannot
            // be told apart from a limit of zero. This only works because no table entry uses 0,
            // and adding a 0 entry would make that parameter look unlisted.
            return 0;
        }
    }
}
