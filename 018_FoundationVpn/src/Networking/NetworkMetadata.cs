/*
 * Immutable value describing the current network: whether it is Wi-Fi and its wireless safety
 * level. Two values are equal only when both fields match, and the hash combines the same two
 * fields.
 */
using System;
using System.Diagnostics;
using Foundation.Common.Networking;
using Foundation.Common.Networking.Wireless;

namespace Foundation.Vpn.Networking;

[DebuggerDisplay("IsWifi = {IsWifi}, SafetyLevel = {SafetyLevel}")]
internal readonly struct NetworkMetadata : IEquatable<NetworkMetadata>
{
    private readonly bool _isWifi;
    private readonly WirelessSafetyLevel _safetyLevel;

    internal NetworkMetadata(bool isWifi, WirelessSafetyLevel safetyLevel)
    {
        _isWifi = isWifi;
        _safetyLevel = safetyLevel;
    }

    public bool IsWifi => _isWifi;

    public WirelessSafetyLevel SafetyLevel => _safetyLevel;

    #region Equality members

    public static bool operator ==(NetworkMetadata left, NetworkMetadata right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(NetworkMetadata left, NetworkMetadata right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        // Boxed values of any other type, and null, compare unequal.
        return obj is NetworkMetadata && Equals((NetworkMetadata)obj);
    }

    public bool Equals(NetworkMetadata other)
    {
        return IsWifi == other.IsWifi && SafetyLevel == other.SafetyLevel;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = IsWifi.GetHashCode();
            // Example: IsWifi true hashes to 1, and a safety level hashing to 2 gives 1 * 397 ^ 2
            // = 399. With IsWifi false the result is 0 ^ 2 = 2.
            hashCode = (hashCode * 397) ^ SafetyLevel.GetHashCode();
            return hashCode;
        }
    }

    #endregion
}
