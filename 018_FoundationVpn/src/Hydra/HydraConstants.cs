namespace Foundation.Vpn.Hydra
{
	/// <summary>
	/// Names the engine is found and kept under: its executable in the ext-proc tool directories and
	/// its isolated storage folder.
	/// </summary>
	internal static class HydraConstants
	{
		public const string HydraExecutableFileName = "hydra.exe";

		public const string HydraUniqueIdentifier = "hydra";
	}
}
