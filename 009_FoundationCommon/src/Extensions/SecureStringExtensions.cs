/*
 * Seals SecureString instances against further changes. ToReadOnly changes the instance it is
 * given. CopyAsReadOnly seals a copy and leaves the original writable.
 */
using Foundation.Annotations;
using System.Security;

namespace Foundation.Common.Extensions
{
    public static class SecureStringExtensions
    {
        public static SecureString ToReadOnly(this SecureString secureString)
        {
            _ = Check.NotNull(secureString, nameof(secureString));

            secureString.MakeReadOnly();
            return secureString;
        }

        public static SecureString CopyAsReadOnly(this SecureString secureString)
        {
            _ = Check.NotNull(secureString, nameof(secureString));

            // Copy is made before sealing, so callers can keep appending to the original.
            return secureString.Copy().ToReadOnly();
        }
    }
}
