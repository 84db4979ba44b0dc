namespace Foundation.ExtProc.Hydra;

/// <summary>
/// Bytes received (Rx) and sent (Tx) through the tunnel since the engine started.
/// </summary>
public struct TrafficCounters
{
	public TrafficCounters(long rx, long tx)
	{
		Rx = rx;
		Tx = tx;
	}

	public long Rx { get; }

	public long Tx { get; }
}
