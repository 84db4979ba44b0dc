/*
 * Creates a single DatabaseService and a single UriHandler the first time the class is used, and
 * returns those same instances for the life of the process. Both fields are static, readonly and
 * set only in the static constructor, so every caller shares one database object and one URI
 * handler.
 */
namespace Velbelor.Windows.Logic.Services
{
	using ProtectionRuntime = GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA;

	#region Using Directives

	using Velbelor.Windows.Common.GPR;
	using Velbelor.Windows.Logic.CustomProtocol;
	using Velbelor.Windows.Logic.Database;

	#endregion

	/// <summary>
	/// The services factory.
	/// </summary>
	public static class ServiceFactory
	{
		#region Constants and Fields

		/// <summary>
		/// The database.
		/// </summary>
		private static readonly DatabaseService DatabaseService;

		/// <summary>
		/// The uri handler.
		/// </summary>
		private static readonly IUriHandler UriHandler;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		///     Initializes static members of the <see cref="ServiceFactory" /> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ServiceFactory()
		{
			ProtectionRuntime.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			// Held as the concrete class so that one object can be returned as both database
			// interfaces.
			DatabaseService = new Database.DatabaseService();
			UriHandler = new CustomProtocol.UriHandler();
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// The get database service.
		/// </summary>
		/// <returns>
		/// The <see cref="IDatabaseService"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IDatabaseService GetDatabaseService()
		{
			return DatabaseService;
		}

		/// <summary>
		/// Gets gpr database service.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IGprDatabaseService GetGprDatabaseService()
		{
			// Returns the same DatabaseService object as GetDatabaseService, seen through its
			// IGprDatabaseService interface, so changes made through either are visible through
			// the other.
			return DatabaseService;
		}

		/// <summary>
		/// The get uri handler.
		/// </summary>
		/// <returns>
		/// The <see cref="IUriHandler"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static IUriHandler GetUriHandler()
		{
			return UriHandler;
		}

		#endregion
	}
}
