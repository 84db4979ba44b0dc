/*
 * Reports application info for analytics through the product-instance appender, changing only the
 * reported name to the fixed value velbelor-windows.
 */
using Foundation.Analytics.GA.Appender;
using Foundation.Annotations;
using Foundation.Vpn.Sdk;
using KeyValue = System.Collections.Generic.KeyValuePair<string, string>;

namespace Velbelor.Windows.Sdk
{
    internal sealed class VelbelorAppVersionAnalyticsParametersAppender : ProductInstanceAppInfoParametersAppender
    {
        public VelbelorAppVersionAnalyticsParametersAppender(IProductInstance productInstance)
            : base(productInstance)
        {
        }

        protected override string NameOverride => @"velbelor-windows";
    }
}
