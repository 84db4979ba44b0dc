/*
 * Defines Free and Premium user types and a contract exposing sign-in state and user type. Each of
 * these has a change event that carries the new value.
 */
using Foundation.Common;

namespace Velbelor.Windows.Services.Subscription
{
    public enum UserType
    {
        Free,
        Premium
    }

    public interface IUserService
    {
        event ValueEventHandler<bool> SignedInChanged;

        event ValueEventHandler<UserType> UserTypeChanged;

        bool SignedIn { get; }

        UserType UserType { get; }
    }
}
