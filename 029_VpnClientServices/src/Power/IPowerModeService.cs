namespace Velbelor.Windows.Services.Power
{
	/// <summary>
	/// Sleep mode service.
	/// </summary>
	public interface IPowerModeService
	{
		/// <summary>
		/// Indicates when client should start connection after system resumed.
		/// </summary>
		bool ReconnectAfterResume { get; set; }

		/// <summary>
		/// Initializes the service and registers handler for system events.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Detach handler for system events.
		/// </summary>
		void Teardown();
	}
}
