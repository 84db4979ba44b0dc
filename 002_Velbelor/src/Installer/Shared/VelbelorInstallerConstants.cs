/*
 * Compile-time string constants shared by the installer: outbound web links plus display, brand
 * and tracking names.
 */
namespace Velbelor.Installer.Shared
{
    /// <summary>
    /// Public, and const values are baked into callers at compile time, so editing one needs
    /// dependent assemblies rebuilt.
    /// </summary>
    public static class ExternalLinkCatalog
    {
        public const string TermsOfServiceUri = "https://www.vpnproduct.example/terms/";

        public const string PrivacyPolicyUri = "https://www.vpnproduct.example/privacy-policy";

        public const string HelpLink = "https://support.vpnproduct.example/";

        public const string UrlInfoAbout = "https://www.vpnproduct.example/";
    }

    /// <summary>
    /// Internal, so visible only within this assembly.
    /// </summary>
    internal static class VelbelorInstallerConstants
    {
        public const string DisplayName = "Velbelor";
        public const string Brand = "Velbelor";
        public const string TrackingAppName = "velbelor.windows";
        public const string HashPrefix = "W";
    }
}
