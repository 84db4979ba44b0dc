namespace Foundation.Vpn.Hydra {
	using Foundation.Vpn.Common;

	/// <summary>
	/// A country the engine can connect to, named by its country code.
	/// </summary>
	public sealed class HydraVirtualLocation : IVirtualLocation {
		public HydraVirtualLocation(string code) {
			Code = code;
		}

		public string Title => Code;

		public string Code { get; }

		public string Country => Code;

		/// <summary>
		/// Hidden strings of this class (the default location's code).
		/// </summary>
		public static class S {
			public static string CountrycodeBr450 => Protection.PlaceholderTable.For(450);
		}
	}
}
