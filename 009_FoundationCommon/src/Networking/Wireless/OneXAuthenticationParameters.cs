namespace Foundation.Common.Networking.Wireless;

/// <summary>
/// 802.1x authentication parameters.
/// </summary>
public sealed record OneXAuthenticationParameters
{
    /// <summary>
    /// Update pending
    /// </summary>
    public bool UpdatePending { get; internal init; }

    /// <summary>
    /// 802.1x connection profile.
    /// </summary>
    public OneXConnectionProfile? ConnectionProfile { get; internal init; }

    /// <summary>
    /// 802.1x authentication identity.
    /// </summary>
    public OneXAuthenticationIdentity AuthenticationIdentity { get; internal init; }

    /// <summary>
    /// Quarantine information.
    /// </summary>
    public IsolationState QuarantineState { get; internal init; }

    /// <summary>
    /// User session id.
    /// </summary>
    public int? SessionId { get; internal init; }

    /// <summary>
    /// User token.
    /// </summary>
    public nint? UserToken { get; internal init; }

    /// <summary>
    /// 802.1x user profile (userprofile, as opposed to connection profile).
    /// Comment from windows SDK.
    /// </summary>
    public string? OneXUserProfile { get; internal init; }

    /// <summary>
    /// Identity.
    /// </summary>
    public string? Identity { get; internal init; }

    /// <summary>
    /// User name.
    /// </summary>
    public string? UserName { get; internal init; }

    /// <summary>
    /// Domain.
    /// </summary>
    public string? Domain { get; internal init; }
}
