/*
 * Turns a raw WMI AntiVirusProduct object into an immutable value. Create reads each property with
 * a fallback for missing or mistyped data and hands the results to the internal constructor.
 * AntiVirusProductState splits the packed productState integer into provider, state and up-to-date
 * parts.
 */
#region Usings

using System;
using System.Globalization;
using System.Management;
using Foundation.Annotations;
using Foundation.Common.SecurityCenter;

#endregion

namespace Foundation.Common.Instrumentation.SecurityCenter;

[WmiClass(Name = "AntiVirusProduct")]
public sealed class AntiVirusProduct
{
    /// <summary>
    /// Namespace path for queries against this class; the doubled backslash is C# escaping for a
    /// single separator.
    /// </summary>
    public const string Scope = "root\\SecurityCenter2";

    private readonly string m_DisplayName;

    private readonly Guid m_InstanceGuid;

    private readonly string m_PathToSignedProductExe;

    private readonly string m_PathToSignedReportingExe;

    private readonly AntiVirusProductState m_ProductState;

    private readonly DateTimeOffset m_Timestamp;

    internal AntiVirusProduct(string displayName,
                              Guid instanceGuid,
                              string pathToSignedProductExe,
                              string pathToSignedReportingExe,
                              AntiVirusProductState productState,
                              DateTimeOffset timestamp)
    {
        m_DisplayName = Check.NotNull(displayName, nameof(displayName));
        m_InstanceGuid = instanceGuid;
        m_PathToSignedProductExe = Check.NotNull(pathToSignedProductExe, nameof(pathToSignedProductExe));
        m_PathToSignedReportingExe = Check.NotNull(pathToSignedReportingExe, nameof(pathToSignedReportingExe));
        m_ProductState = Check.NotNull(productState, nameof(productState));
        m_Timestamp = timestamp;
    }

    [WmiProperty]
    public string DisplayName => m_DisplayName;

    [WmiProperty]
    public Guid InstanceGuid => m_InstanceGuid;

    [WmiProperty]
    public string PathToSignedProductExe => m_PathToSignedProductExe;

    [WmiProperty]
    public string PathToSignedReportingExe => m_PathToSignedReportingExe;

    [WmiProperty]
    public AntiVirusProductState ProductState => m_ProductState;

    [WmiProperty]
    public DateTimeOffset Timestamp => m_Timestamp;

    public static AntiVirusProduct Create(ManagementBaseObject raw)
    {
        Check.NotNull(raw, nameof(raw));

        // Missing string properties become empty strings rather than null, so the constructor
        // always receives non-null names and paths even for partial records.
        var displayName = raw["displayName"]?.ToString() ?? string.Empty;
        // The GUID must be in braced, hyphenated form ("b" format), or ParseExact throws; a
        // missing value yields Guid.Empty.
        var instanceGuid = (raw["instanceGuid"] as string) is { } guid1 ? Guid.ParseExact(guid1, "b") : Guid.Empty;
        var pathToSignedProductExe = raw["pathToSignedProductExe"]?.ToString() ?? string.Empty;
        var pathToSignedReportingExe = raw["pathToSignedReportingExe"]?.ToString() ?? string.Empty;
        // A missing or non-uint productState is decoded as 0, which gives provider 0, state 0 and
        // UpToDate true because the low byte is zero.
        var state = raw["productState"] is uint stateRaw ? AntiVirusProductState.Create(stateRaw) : AntiVirusProductState.Create(0);
        // The timestamp is parsed with the RFC 1123 pattern ("r"). When it is absent, the current
        // local time is used instead, so two reads of the same record can differ.
        var timestamp = (raw["timestamp"] as string) is { } timestampRaw ? DateTimeOffset.ParseExact(timestampRaw, "r", CultureInfo.InvariantCulture) : DateTimeOffset.Now;

        return new AntiVirusProduct(displayName, instanceGuid, pathToSignedProductExe, pathToSignedReportingExe, state, timestamp);
    }
}

public sealed class AntiVirusProductState
{
    private readonly WscSecurityProvider m_Provider;
    private readonly WscSecurityProviderState m_State;
    private readonly bool m_UpToDate;

    internal AntiVirusProductState(WscSecurityProvider provider, WscSecurityProviderState state, bool upToDate)
    {
        m_Provider = provider;
        m_State = state;
        m_UpToDate = upToDate;
    }

    public WscSecurityProvider Provider => m_Provider;

    public WscSecurityProviderState State => m_State;

    public bool UpToDate => m_UpToDate;

    /// <summary>
    /// Reads three bytes of the packed value and ignores the top byte. Bits 16 to 23 give the
    /// provider, bits 8 to 15 give the state, and a zero low byte means up to date. For example,
    /// 0x00041000 gives provider 0x04, state 0x10 and UpToDate true, while 0x00041010 gives the
    /// same provider and state with UpToDate false.
    /// </summary>
    internal static AntiVirusProductState Create(uint rawState)
    {
        var providerRaw = rawState >> 16 & 0b1111_1111;
        var stateRaw = rawState >> 8 & 0b1111_1111;
        var upTodateRaw = (rawState & 0b1111_1111) == 0x00;

        return new AntiVirusProductState((WscSecurityProvider)providerRaw, (WscSecurityProviderState)stateRaw, upTodateRaw);
    }
}
