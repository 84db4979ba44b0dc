namespace Velbelor.Windows.Services.Subscription
{
    using Foundation.Common;

    /// <summary>
    /// Interface for a user type service.
    /// </summary>
    public interface IUserTypeService
    {
        /// <summary>
        /// Raised when the user type changes.
        /// </summary>
        event ValueEventHandler<UserType> UserTypeChanged;

        /// <summary>
        /// Gets the type of the user.
        /// </summary>
        /// <value>The type of the user.</value>
        UserType UserType { get; }
    }
}
