/*
 * Holds a wireless OneX connection profile as an immutable record; only code in the same assembly
 * can set its values, and nullable properties let a setting have no value.
 */
using System;

namespace Foundation.Common.Networking.Wireless; 


/// <summary>
/// As a record, two instances compare equal when every property value matches.
/// </summary>
public sealed record OneXConnectionProfile
{
    public int Version { get; internal init; }

    public int TotalLength { get; internal init; }

    public int? OneXSupplicantFlags { get; internal init; }

    public OneXSupplicantMode? SupplicantMode { get; internal init; }

    public OneXAuthenticationMode? AuthenticationMode { get; internal init; }

    /// <summary>
    /// Period and timeout values are stored as TimeSpan rather than raw counts.
    /// </summary>
    public TimeSpan? HeldPeriod { get; internal init; }

    public TimeSpan? AuthenticationPeriod { get; internal init; }

    public TimeSpan? StartPeriod { get; internal init; }

    public int? MaximumStartMessages { get; internal init; }

    public int? MaximumAuthenticationFailures { get; internal init; }

    public TimeSpan? NetworkAuthenticationTimeout { get; internal init; }

    public TimeSpan? NetworkAuthenticationWithUITimeout { get; internal init; }

    public bool? AllowLogonDialogs { get; internal init; }

    public bool? UserBasedVLan { get; internal init; }
}
