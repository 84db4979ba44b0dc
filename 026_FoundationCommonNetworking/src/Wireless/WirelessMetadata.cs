/*
 * Result holder: Wi-Fi flag and safety level, settable only within this assembly.
 */
namespace Foundation.Common.Networking.Wireless
{
    public sealed class WirelessMetadata
    {
        public bool IsWifi { get; internal set; }
        public WirelessSafetyLevel SafetyLevel { get; internal set; }
    }
}
