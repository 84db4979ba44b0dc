using System.Threading.Tasks;
using Foundation.Common;

namespace Velbelor.Windows.Services.Updater
{
	/// <summary>
	/// Provides methods to interact with <see cref="Foundation.Updater"/> service.
	/// </summary>
	public interface IUpdaterService
	{
		/// <summary>
		/// Starts the updater service.
		/// </summary>
		/// <param name="waitForExit"><c>true</c> to wait until updater finish its execution; <c>false</c> to return immediately after starting updater process.</param>
		/// <exception cref="StartUpdaterServiceException">Thrown when updater service has returned non-zero exit code.</exception>
		/// <exception cref="WebException">Thrown when error occurred during the communication with <see cref="Foundation.Updater"/> service over RPC.</exception>
		/// <returns>Task instance. It may also throws the same exceptions described above.</returns>
		Task StartUpdater(bool waitForExit);
	}
}
