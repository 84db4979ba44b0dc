
/*
 * Bundles a status, backend support, an engaged flag, authentication parameters and an EAP error
 * into one record; each property is set once, within this assembly.
 */
namespace Foundation.Common.Networking.Wireless.Notification.OneX;

public sealed record StatusChangedNotification : OneXNotification
{
	public OneXStatus Status { get; internal init; }

	public OneXEapMethodBackendSupport BackendSupport { get; internal init; }

	public bool BackendEngaged { get; internal init; }

	public OneXAuthenticationParameters AuthenticationParameters { get; internal init; }

	public OneXEapError EapError { get; internal init; }
}
