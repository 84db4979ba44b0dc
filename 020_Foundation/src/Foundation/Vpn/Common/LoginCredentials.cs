/*
 * Mutable login and password pair that implements ICredentials, so it can be handed to
 * IAccountManager.SignIn.
 */
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.Common
{
    public sealed class LoginCredentials : ICredentials
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginCredentials()
        {
            Obfuscation.Instance.PerformStarIncarnation();
        }

        /// <summary>
        /// NoInlining keeps each accessor as a separate method call, so the JIT does not inline it.
        /// </summary>
        public string Login { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Password { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
