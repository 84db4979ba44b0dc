/*
 * Carries one bandwidth notification: its type, progress, traffic, usage, limit, whether the limit
 * is reached, and reset timing. All of these are settable properties that the code does not check.
 * A debugger display and ToString give a text view of most of these fields for logs and
 * inspection.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Foundation.Vpn.BandwidthLimit
{
    /// <summary>
    /// The debugger shows only this subset, so Progress and Traffic stay hidden in watch windows.
    /// </summary>
    [DebuggerDisplay("NotificationType = {NotificationType}, Usage = {Usage}, Limit = {Limit}, IsLimitReached = {IsLimitReached}, ResetTimeRemaining = {ResetTimeRemaining}, NextPeriodStart = {NextPeriodStart}")]
    public sealed class BandwidthNotificationData
    {
        public BandwidthNotificationType NotificationType { get; set; }
        public double Progress { get; set; }
        public long Traffic { get; set; }
        public int Usage { get; set; }
        public long Limit { get; set; }
        public bool IsLimitReached { get; set; }
        public TimeSpan ResetTimeRemaining { get; set; }
        public DateTime NextPeriodStart { get; set; }

        /// <summary>
        /// Each field uses the invariant culture and the general "g" format, so output does not
        /// depend on the machine's culture. For example, a Progress of 0.5 always appears as "0.5"
        /// and never as "0,5".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(NotificationType), NotificationType);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(Progress), Progress);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(Traffic), Traffic);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(Usage), Usage);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(IsLimitReached), IsLimitReached);
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1:g}", nameof(ResetTimeRemaining), ResetTimeRemaining);
            builder.AppendFormat(CultureInfo.InvariantCulture, ", {0} = {1:g}", nameof(NextPeriodStart), NextPeriodStart);

            return builder.ToString();
        }
    }
}
