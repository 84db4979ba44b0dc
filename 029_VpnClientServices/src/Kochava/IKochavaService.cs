using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Kochava
{
	/// <summary>
	/// Kochava device tracking service.
	/// </summary>
	public interface IKochavaService
	{
		/// <summary>
		/// Returns whether tracking succeeded, instead of throwing.
		/// </summary>
		Task<bool> TryTrackAsync();
	}
}
