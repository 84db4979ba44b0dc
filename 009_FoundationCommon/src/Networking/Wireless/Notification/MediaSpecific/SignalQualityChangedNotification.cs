using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific
{
    /// <summary>
    /// Provides information about the <see cref="MediaSpecificNotification.DesignatedSourceCode"/>
    ///  <see cref="WlanNotificationCode.SignalQualityChanged"/> notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when the signal quality of a network changes.
    /// </remarks>
    /// <related type="Other" href="WLAN_MEDIA_SPECIFIC_NOTIFICATION">WLAN_MEDIA_SPECIFIC_NOTIFICATION</related>
    public sealed record SignalQualityChangedNotification
        : MediaSpecificNotification, IEquatable<SignalQualityChangedNotification>
    {
        /// <summary>
        /// Gets the quality of the wireless signal, as a integer value ranging from
        /// 0 (lowest quality) to 100 (highest quality).
        /// </summary>
        public int SignalQuality { get; internal init; }

        /// <summary>
        /// Gets the received signal strength, in dBm (decibel-milliwatts).
        /// </summary>
        /// <remarks>
        /// The received signal strength (<see cref="Rssi"/>) of the wireless connection
        /// is calculated form the related <see cref="SignalQuality"/> value using this formula:
        /// <code>Rssi = SignalQuality / 2 - 100</code>
        /// </remarks>
        public int Rssi => SignalQuality / 2 - 100;

        /// <inheritdoc/>
        public override string ToString()
        {
            // Produces text such as "SignalQualityChangedNotification { ... / SignalQuality = 75 /
            // Rssi = -63 }". The type name is written here instead of by the base, so the log
            // names the concrete record.
            var builder = new StringBuilder();
            _ = builder.Append("SignalQualityChangedNotification { ");
            // A single space is added only when PrintMembers reports it wrote something, so the
            // closing brace is spaced off from the members.
            if (this.PrintMembers(builder))
            {
                _ = builder.Append(' ');
            }
            _ = builder.Append('}');
            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
        {
            // When the base wrote its members, the label text goes right after them, ahead of this
            // record's own fields.
            if (base.PrintMembers(builder))
            {
                _ = builder.Append("DesignatedSourceCode = ");
            }
            // Rssi is derived on each call with integer division, so odd qualities truncate. For
            // example, 75 gives 37 - 100 = -63, 0 gives -100, and 100 gives -50.
            _ = builder
                .Append(" / SignalQuality = ")
                .Append(this.SignalQuality.ToString())
                .Append(" / Rssi = ")
                .Append(this.Rssi.ToString())
                ;
            // Returning true tells ToString that members were written, so it adds the trailing
            // space.
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
            => base.GetHashCode() * -1521134295
            + EqualityComparer<int>.Default.GetHashCode(this.SignalQuality);

        /// <inheritdoc/>
        public bool Equals(SignalQualityChangedNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
                && EqualityComparer<int>.Default.Equals(
                    x: this.SignalQuality,
                    y: other.SignalQuality);

        #region copy and dispose semantics

        /// <summary>
        /// This copy constructor is used by with-expressions. Every property added to this record
        /// must be copied here, or copies silently get the default.
        /// </summary>
        private SignalQualityChangedNotification(SignalQualityChangedNotification original)
            : base(original)
        {
            // Rssi needs no copy, because it is recomputed from SignalQuality.
            this.SignalQuality = original.SignalQuality;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalQualityChangedNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SignalQualityChangedNotification()
        {
        }

        #endregion
    }
}
