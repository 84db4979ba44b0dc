using Foundation.Common;

namespace Foundation.Vpn.Reporting.Internal
{
    internal static class ReasonExtensions
    {
        /// <summary>
        /// Splits a reason into the name and the detail that the reports write.
        /// </summary>
        public static void Deconstruct(this Reason reason, out string name, out string detail)
        {
            name = reason.Name;
            detail = reason.Detail;
        }
    }
}
