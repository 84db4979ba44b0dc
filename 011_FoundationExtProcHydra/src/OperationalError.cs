namespace Foundation.ExtProc.Hydra;

/// <summary>
/// Error the engine reports on its control channel ("error N") when it cannot go on.
/// </summary>
public enum OperationalError
{
	None = 0,
	InvalidConfiguration = 1,
}
