/*
 * Contract for signing a user in and out, exposing the current identity and an event for identity
 * changes.
 */
using System.Threading.Tasks;
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IAccountManager
    {
        IUserIdentity UserIdentity { get; }

        event ValueEventHandler<IUserIdentity> UserIdentityChanged;

        Task<IUserIdentity> SignIn(ICredentials credentials);

        Task<IUserIdentity> SignOut();
    }
}
