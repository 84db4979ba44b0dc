namespace Foundation.ExtProc.Hydra;

/// <summary>
/// Kind of virtual network device the engine opens.
/// </summary>
public enum NetworkDevice
{
	Tun,
}

/// <summary>
/// The device the engine opened; VirtualAdapterIndex is the interface index of its adapter.
/// </summary>
public sealed class NetworkDeviceInfo
{
	public NetworkDeviceInfo(int? virtualAdapterIndex)
	{
		VirtualAdapterIndex = virtualAdapterIndex;
	}

	public int? VirtualAdapterIndex { get; }
}
