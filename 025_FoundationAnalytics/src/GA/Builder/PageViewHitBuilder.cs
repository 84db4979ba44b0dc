/*
 * Builds a page-view hit identified either by a full document location URL or by a host name plus
 * a path. Both internal constructors chain to the private one, which sets the hit type. After the
 * base checks, validation accepts either form and otherwise throws.
 */
using System;
using System.Globalization;

using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    public sealed class PageViewHitBuilder : HitBuilder
    {
        internal PageViewHitBuilder(string location)
            : this()
        {
            Check.NotEmpty(location, nameof(location));

            this.DocumentLocationUrl(location);
        }

        internal PageViewHitBuilder(string host, string path)
            : this()
        {
            Check.NotEmpty(host, nameof(host));
            Check.NotEmpty(path, nameof(path));

            this.DocumentHostName(host).DocumentPath(path);
        }

        private PageViewHitBuilder()
        {
            this.HitType(HitType.PageView);
        }

        protected override void Validate()
        {
            base.Validate();

            // A URL alone is enough, but a host without a path, or a path without a host, falls
            // through to the exception.
            if (this.Parameters.ContainsKey(MeasurementProtocolParameter.DocumentLocationUrl) || (this.Parameters.ContainsKey(MeasurementProtocolParameter.DocumentHostName) && this.Parameters.ContainsKey(MeasurementProtocolParameter.DocumentPath)))
                return;

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, SR.RequiredParameterNotSpecified, MeasurementProtocolParameter.DocumentLocationUrl, MeasurementProtocolParameter.DocumentHostName, MeasurementProtocolParameter.DocumentPath));
        }
    }
}
