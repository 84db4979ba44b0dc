using Foundation.Common;

namespace Velbelor.Windows.Services.UserIP
{
	/// <summary>
	/// Provides information about user's IP.
	/// </summary>
	public interface IUserIPInformationService
	{
		/// <summary>
		/// Updates user's IP information by retrieving data from remote web url.
		/// </summary>
		void Update();

		/// <summary>
		/// Information about user's IP.
		/// </summary>
		UserIPInformation UserIPInformation { get; }

		/// <summary>
		/// Raised when user's IP information has been changed.
		/// </summary>
		event ValueEventHandler<UserIPInformation> UserIPInformationChanged;
	}
}
