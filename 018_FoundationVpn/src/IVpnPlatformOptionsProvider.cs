namespace Foundation.Vpn
{
    /// <summary>Represents a VPN platform options provider.</summary>
    public interface IVpnPlatformOptionsProvider
    {
        /// <summary>Gets or sets a value indicating whether to use NetFilterSDK.</summary>
        bool UseNetFilterSdk { get; set; }
    }
}
