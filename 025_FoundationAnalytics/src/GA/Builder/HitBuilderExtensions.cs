using System;
using System.Globalization;
using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    /// <summary>
    /// Prodives support for setting measurement protocol parameter in extensions.
    /// </summary>
    public static class HitBuilderExtensions
    {
        /// <summary>
        /// Sets the protocol version number for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ProtocolVersion<TBuilder>( [NotNull]this TBuilder builder, [NotEmpty]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // Here empty is rejected, not just null, because the protocol version identifies the
            // request format. Most other setters accept an empty string.
            Check.NotEmpty( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ProtocolVersion, value );
        }

        /// <summary>
        /// Sets the tracking identifier for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder TrackingID<TBuilder>( [NotNull]this TBuilder builder, [NotEmpty]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // The tracking identifier must be non-empty. An empty string would pass a null-only
            // check but names no property.
            Check.NotEmpty( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.TrackingID, value );
        }

        /// <summary>
        /// Sets the IP address anonymization flag for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder AnonymizeIP<TBuilder>( [NotNull]this TBuilder builder, bool value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // The bool is handed on as a struct, so how true and false are encoded is decided by
            // SetParameter, not here.
            return builder.WithParameter( MeasurementProtocolParameter.AnonymizeIP, value );
        }

        /// <summary>
        /// Sets the data source value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DataSource<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // Only null is rejected here. An empty string is accepted and set as the parameter
            // value.
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DataSource, value );
        }

        /// <summary>
        /// Sets the queue time value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder QueueTime<TBuilder>( [NotNull]this TBuilder builder, long value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // Queue time is passed as a raw long. Negative values are not rejected here.
            return builder.WithParameter( MeasurementProtocolParameter.QueueTime, value );
        }

        /// <summary>
        /// Sets the cache buster for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The boilerplate cache-buster.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CacheBuster<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // Only null is checked. The caller supplies the cache-buster string, and it is not
            // generated here.
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CacheBuster, value );
        }

        /// <summary>
        /// Sets the client identifier for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ClientID<TBuilder>( [NotNull]this TBuilder builder, Guid value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // The "D" format with invariant culture always gives the 36-character hyphenated form,
            // for example 00000000-0000-0000-0000-000000000000 for Guid.Empty. Guid.Empty is not
            // rejected.
            return builder.WithParameter( MeasurementProtocolParameter.ClientID, value.ToString( "D", CultureInfo.InvariantCulture ) );
        }

        /// <summary>
        /// Sets the user identifier for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder UserID<TBuilder>( [NotNull]this TBuilder builder, [NotEmpty]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // The user identifier rejects empty as well as null. An empty value would otherwise be
            // sent as a present but blank user.
            Check.NotEmpty( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.UserID, value );
        }

        /// <summary>
        /// Sets the session control value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder SessionControl<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            // The value is passed through unchanged. No check is made that it is one of the
            // protocol's session control keywords.
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.SessionControl, value );
        }

        /// <summary>
        /// Sets the IP override value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder IPOverride<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            // The address text is not parsed or validated here. Any non-null string is accepted.
            return builder.WithParameter( MeasurementProtocolParameter.IPOverride, value );
        }

        /// <summary>
        /// Sets the user agent override value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder UserAgentOverride<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.UserAgentOverride, value );
        }

        /// <summary>
        /// Sets the geographical override value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder GeographicalOverride<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.GeographicalOverride, value );
        }

        /// <summary>
        /// Sets the campaign name value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignName<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignName, value );
        }

        /// <summary>
        /// Sets the campaign source value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignSource<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignSource, value );
        }

        /// <summary>
        /// Sets the campaign medium value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignMedium<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignMedium, value );
        }

        /// <summary>
        /// Sets the campaign keyword value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignKeyword<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignKeyword, value );
        }

        /// <summary>
        /// Sets the campaign content value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignContent<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignContent, value );
        }

        /// <summary>
        /// Sets the campaign identifier value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CampaignID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.CampaignID, value );
        }

        /// <summary>
        /// Sets the Google ad identifier for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder GoogleAdsID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.GoogleAdsID, value );
        }

        /// <summary>
        /// Sets the Google Display ad identifier for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder GoogleDisplayAdsID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.GoogleDisplayAdsID, value );
        }

        /// <summary>
        /// Sets the screen resolution value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ScreenResolution<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            // The resolution string is not checked for any width-by-height shape. Any non-null
            // text is set as it stands.
            return builder.WithParameter( MeasurementProtocolParameter.ScreenResolution, value );
        }

        /// <summary>
        /// Sets the viewport size value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ViewportSize<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ViewportSize, value );
        }

        /// <summary>
        /// Sets the document encoding value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DocumentEncoding<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DocumentEncoding, value );
        }

        /// <summary>
        /// Sets the screen colors value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ScreenColors<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ScreenColors, value );
        }

        /// <summary>
        /// Sets the user language value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder UserLanguage<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.UserLanguage, value );
        }

        /// <summary>
        /// Sets the Java-enabled flag for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder JavaEnabled<TBuilder>( [NotNull]this TBuilder builder, bool value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // The bool goes through the struct overload, the same way as the other flags.
            return builder.WithParameter( MeasurementProtocolParameter.JavaEnabled, value );
        }

        /// <summary>
        /// Sets the flash version value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder FlashVersion<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.FlashVersion, value );
        }

        /// <summary>
        /// Sets the non-interaction hit value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder NonInteractionHit<TBuilder>( [NotNull]this TBuilder builder, bool value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // This is the same bool path as the other flags. Setting false still writes the
            // parameter and does not remove it.
            return builder.WithParameter( MeasurementProtocolParameter.NonInteractionHit, value );
        }

        /// <summary>
        /// Sets the document location URL value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DocumentLocationUrl<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            // The URL is not parsed. Relative or malformed text is set as given.
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DocumentLocationUrl, value );
        }

        /// <summary>
        /// Sets the document location hostname value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DocumentHostName<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DocumentHostName, value );
        }

        /// <summary>
        /// Sets the document location path value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DocumentPath<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DocumentPath, value );
        }

        /// <summary>
        /// Sets the document title value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder DocumentTitle<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.DocumentTitle, value );
        }

        /// <summary>
        /// Sets the screen name value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ScreenName<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ScreenName, value );
        }

        /// <summary>
        /// Sets the content group value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="number">The group number.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ContentGroup<TBuilder>( [NotNull]this TBuilder builder, int number, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // The range check runs before the null check on value, so a bad number and a null
            // value together report the number first. The bounds 1 and 5 must match the count of
            // consecutive ContentGroup members, or the offset below lands on an unrelated
            // parameter.
            if ( number < 1 || number > 5 )
            {
                throw new ArgumentOutOfRangeException( nameof( number ), number, "The group number must be between 1 and 5." );
            }

            Check.NotNull( value, nameof( value ) );

            // Slots are reached by offset from ContentGroup1, so ContentGroup1 through
            // ContentGroup5 must stay consecutive in MeasurementProtocolParameter. For example,
            // number 3 gives ContentGroup1 + 2, which is ContentGroup3.
            return builder.WithParameter( MeasurementProtocolParameter.ContentGroup1 + number - 1, value );
        }

        /// <summary>
        /// Sets the link identifier value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder LinkID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.LinkID, value );
        }

        /// <summary>
        /// Sets the application name value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ApplicationName<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ApplicationName, value );
        }

        /// <summary>
        /// Sets the application identifier value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ApplicationID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ApplicationID, value );
        }

        /// <summary>
        /// Sets the application version value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ApplicationVersion<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ApplicationVersion, value );
        }

        /// <summary>
        /// Sets the application installer identifier value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ApplicationInstallerID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ApplicationInstallerID, value );
        }

        /// <summary>
        /// Sets the custom dimension value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="number">The dimension number.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CustomDimension<TBuilder>( [NotNull]this TBuilder builder, int number, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            // The upper bound of 20 is tied to the number of consecutive CustomDimension members.
            // If one changes, the other must change with it.
            if ( number < 1 || number > 20 )
            {
                throw new ArgumentOutOfRangeException( nameof( number ), number, "The dimension number must be between 1 and 20." );
            }

            Check.NotNull( value, nameof( value ) );

            // The offset from CustomDimension1 assumes twenty consecutive enum members. For
            // example, number 20 gives CustomDimension1 + 19. Inserting a member inside that run
            // would shift every later dimension onto the wrong parameter.
            return builder.WithParameter( MeasurementProtocolParameter.CustomDimension1 + number - 1, value );
        }

        /// <summary>
        /// Sets the custom metric value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="number">The metric number.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder CustomMetric<TBuilder, TValue>( [NotNull]this TBuilder builder, int number, [NotNull]TValue value ) where TBuilder : HitBuilder where TValue : struct
        {
            // No null check is made on value, because the struct constraint means it can never be
            // null.
            Check.NotNull( builder, nameof( builder ) );

            // This range check and the enum layout must agree. A number outside 1..20 is rejected
            // before the offset is computed, so no out-of-range enum value is built.
            if ( number < 1 || number > 20 )
            {
                throw new ArgumentOutOfRangeException( nameof( number ), number, "The metric number must be between 1 and 20." );
            }

            // Like dimensions, metrics are addressed by offset from CustomMetric1, so number 1
            // maps to CustomMetric1 itself. The value is passed on unconverted and goes through
            // the struct overload of WithParameter.
            return builder.WithParameter( MeasurementProtocolParameter.CustomMetric1 + number - 1, value );
        }

        /// <summary>
        /// Sets the experiment identifier value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ExperimentID<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ExperimentID, value );
        }

        /// <summary>
        /// Sets the experiment variant value for <paramref name="builder"/>.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the hit builder.</typeparam>
        /// <param name="builder">The hit builder.</param>
        /// <param name="value">The value.</param>
        /// <returns>The <paramref name="builder"/> for fluent-syntax in method-chaining.</returns>
        public static TBuilder ExperimentVariant<TBuilder>( [NotNull]this TBuilder builder, [NotNull]string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );
            Check.NotNull( value, nameof( value ) );

            return builder.WithParameter( MeasurementProtocolParameter.ExperimentVariant, value );
        }

        /// <summary>
        /// This is internal so that callers cannot set the hit type directly. The enum is turned
        /// into its wire string here, and an unmapped HitType throws from GetValue instead of
        /// writing an empty parameter.
        /// </summary>
        internal static TBuilder HitType<TBuilder>( [NotNull]this TBuilder builder, HitType value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            return builder.WithParameter( MeasurementProtocolParameter.HitType, value.GetValue() );
        }

        /// <summary>
        /// Value types such as bool, long and metric numbers go through this overload, which leaves
        /// their formatting to SetParameter. The cast back to TBuilder assumes SetParameter returns
        /// the same builder or one of the same type. If it returned a different HitBuilder subtype,
        /// the cast would throw InvalidCastException.
        /// </summary>
        internal static TBuilder WithParameter<TBuilder, TParameter>( [NotNull]this TBuilder builder, MeasurementProtocolParameter parameter, TParameter value )
        where TBuilder : HitBuilder
        where TParameter : struct
        {
            Check.NotNull( builder, nameof( builder ) );

            return (TBuilder)builder.SetParameter( parameter, value );
        }

        /// <summary>
        /// String values use this overload so that they are not boxed into the struct path. It has
        /// the same cast-back rule as the struct overload.
        /// </summary>
        internal static TBuilder WithParameter<TBuilder>( [NotNull]this TBuilder builder, MeasurementProtocolParameter parameter, string value ) where TBuilder : HitBuilder
        {
            Check.NotNull( builder, nameof( builder ) );

            return (TBuilder)builder.SetParameter( parameter, value );
        }
    }
}
