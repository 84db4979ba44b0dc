/*
 * Builds the body of one screenview hit as a string of key=value pairs joined by ampersands. It
 * combines fixed values, values read from Utility, and the two settable properties ClientId and
 * Description.
 */
using Foundation.Vpn.VelbeLor;
using System;
using System.Globalization;

namespace Velbelor.Windows.Logic.Analytics
{
    /// <summary>
    /// This class is for prepairing and sending a GA message.
    /// </summary>
    sealed class Analytic
    {
        private int Version
        {
            get { return 1; }
        }
        private string TrackingId
        {
            get { return Utility.AnalyticsTrackingId; }
        }
        /// <summary>
        /// Set by the caller before ToString. An unset value is formatted as an empty string after
        /// cid=.
        /// </summary>
        internal string ClientId
        {
            get;
            set;
        }
        private string ApplicationName
        {
            get { return "velbelor-windows"; }
        }
        private string ApplicationVersion
        {
            get { return Utility.AppVersion; }
        }
        private string ApplicationId
        {
            get { return "com.velbelor.windows"; }
        }
        internal string Description
        {
            get;
            set;
        }
        private string HitType
        {
            get { return "screenview"; }
        }
        public override string ToString()
        {
            // InvariantCulture keeps the formatted values independent of the machine's culture.
            // For example, with Description "Main" the result ends in "&cd=Main".
            return string.Format(CultureInfo.InvariantCulture, 
                "v={0}&tid={1}&cid={2}&t={3}&an={4}&av={5}&aid={6}&cd={7}", Version, TrackingId, ClientId, HitType, ApplicationName, ApplicationVersion, ApplicationId, Description);
        }
    }
}
