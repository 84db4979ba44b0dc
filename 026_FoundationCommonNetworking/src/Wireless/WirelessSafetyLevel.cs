/*
 * Defines three levels for rating a wireless connection's safety.
 */
namespace Foundation.Common.Networking.Wireless
{
    public enum WirelessSafetyLevel
    {
        /// <summary>
        /// Value zero, so it is also the enum's default.
        /// </summary>
        NotApplicable,
        Safe,
        Unsafe
    }
}
