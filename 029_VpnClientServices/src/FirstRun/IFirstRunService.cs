namespace Velbelor.Windows.Services.FirstRun
{
	/// <summary>
	/// Handles the first run of the client.
	/// </summary>
	public interface IFirstRunService
	{
		/// <summary>
		/// Gets a value indicating whether this is the first run of the client.
		/// </summary>
		/// <value><c>true</c> if this is the first run of the client; otherwise, <c>false</c>.</value>
		bool FirstRun { get; }

		/// <summary>
		/// Indicates the client was just updated (this means this is the first run after an update).
		/// </summary>
		/// <value><c>true</c> if this is the first run of the client after an update; otherwise, <c>false</c>.</value>
		bool FirstRunAfterUpdate { get; }
	}
}
