using System.Security.Principal;

namespace Foundation.Common.Debugging
{
    internal static class IdentityHelper
    {
        /// <summary>
        /// True for the BUILTIN\Administrators group.
        /// </summary>
        public static bool IsBuiltinAdmin(SecurityIdentifier sid) => sid.IsWellKnown(WellKnownSidType.BuiltinAdministratorsSid);
    }
}
