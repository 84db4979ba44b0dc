/*
 * Reports the current backend mode, which is Consumer, Partner or None, and raises an event when
 * it changes. None is zero, so it is also the default value.
 */
using Foundation.Common;

namespace Foundation.Vpn.BackendMode
{
    public interface IBackendModeProvider
	{
		event ValueEventHandler<VpnBackendModeState> VpnBackendModeChanged;

		VpnBackendModeState VpnBackendMode { get; }
	}

    public enum VpnBackendModeState
    {
        None = 0,
        Consumer = 1,
        Partner = 2
    }
}
