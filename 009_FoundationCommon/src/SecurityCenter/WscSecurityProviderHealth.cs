namespace Foundation.Common.SecurityCenter;

/// <summary>
/// Represents the health of a security provider in Windows Security Center API.
/// </summary>
public enum WscSecurityProviderHealth
{
    /// <summary>
    /// Security provider health is good.
    /// </summary>
    Good,

    /// <summary>
    /// Security provider is not monitored.
    /// </summary>
    NotMonitored,

    /// <summary>
    /// Security provider health is poor.
    /// </summary>
    Poor,

    /// <summary>
    /// Security provider is in snooze mode.
    /// </summary>
    Snooze,
}
