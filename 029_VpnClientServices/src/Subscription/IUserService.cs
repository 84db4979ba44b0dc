using Foundation.Common;

namespace Velbelor.Windows.Services.Subscription
{
	/// <summary>
	/// Handles user data.
	/// </summary>
	public interface IUserService
	{
		/// <summary>
		/// Gets a value indicating whether this user is signed in.
		/// </summary>
		/// <value><c>true</c> if this user is signed in; otherwise, <c>false</c>.</value>
		bool SignedIn { get; }

		/// <summary>
		/// Gets the <see cref="UserType" />.
		/// </summary>
		UserType UserType { get; }

		/// <summary>
		/// Raised whenever the signed in state changes.
		/// </summary>
		event ValueEventHandler<bool> SignedInChanged;

		/// <summary>
		/// Raised whenever the user type changes.
		/// </summary>
		event ValueEventHandler<UserType> UserTypeChanged;
	}
}
