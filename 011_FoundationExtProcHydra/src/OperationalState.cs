namespace Foundation.ExtProc.Hydra;

/// <summary>
/// State of the engine as it reports it on its control channel ("state N"); the numbers are the
/// engine's.
/// </summary>
public enum OperationalState
{
	Disconnected = 0,
	Connecting = 1,
	Connected = 2,
	Disconnecting = 3,
	OsConnected = 4,
	NsStatusUp = 5,
}
