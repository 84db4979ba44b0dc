/*
 * Holds two URL lists for reachability checks: captive portal probe addresses and certificate
 * check addresses. They are exchanged as data contract members named captive_urls and cert_urls.
 * Each new instance starts with built-in lists, and the static Default instance serves as the
 * discoverer's default configuration.
 */
namespace Foundation.Vpn.ServiceDiscovery.Reachability;

using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

/// <summary>
/// Represents reachability domains.
/// </summary>
[DataContract]
public sealed record ReachabilityDomains
{
    /// <summary>
    /// Gets default Reachability domains.
    /// </summary>
    public static readonly ReachabilityDomains Default = new();
    /// <summary>
    /// Field initializers run per instance, so each instance gets its own array. Because arrays are
    /// fixed-size, Add or Remove through the ICollection view throws NotSupportedException.
    /// </summary>
    private readonly ICollection<Uri> captiveDomains = new[]
    {
        new Uri("https://captive.apple.com/hotspot-detect.html"),
        new Uri("http://clients3.google.com/generate_204"),
        new Uri("http://detectportal.firefox.com/success.txt"),
        new Uri("http://nmcheck.gnome.org/check_network_status.txt"),
        new Uri("http://networkcheck.kde.org")
    };
    /// <summary>
    /// Each URL is parsed when the record is constructed, so a malformed entry would throw
    /// UriFormatException from the initializer.
    /// </summary>
    private readonly ICollection<Uri> certificateDomains = new[]
    {
        new Uri("https://protonvpn.com/assets/favicon.ico"),
        new Uri("https://account.protonvpn.com/assets/images/logo.svg"),
        new Uri("https://account.protonmail.com/favicon.ico"),
        new Uri("https://accounts.protonvpn.com/assets/protonvpn-signup-logo.svg"),
        new Uri("https://api.protonmail.ch/pks/lookup?op=get&search=contact@protonmail.com"),
        new Uri("https://api.protonmail.ch/pks/lookup?op=get&search=contact@protonvpn.com"),
        new Uri("https://api.protonmail.ch/vpn/logicals"),
        new Uri("https://api.protonvpn.ch/vpn/logicals"),
        new Uri("https://api.protonvpn.com/vpn/logicals"),
        new Uri("https://blog.protonvpn.com/favicon.ico"),
        new Uri("https://downloads.protonvpn.com/clients/ProtonVPN_current.exe"),
        new Uri("https://downloads.protonvpn.com/clients/ProtonVPN_v1.14.0.exe"),
        new Uri("https://partners.protonvpn.com/favicon.ico"),
        new Uri("https://protonmail.com/favicon.ico"),
        new Uri("https://protonvpn.com/favicon.ico"),
        new Uri("https://protonvpn.com/support-snippet/api/data")
    };

    /// <summary>
    /// Gets captive URLs.
    /// </summary>
    [DataMember(Name = "captive_urls", IsRequired = true)]
    public ICollection<Uri> CaptiveDomains
    {
        get => captiveDomains;
        // The private init accessor keeps outside code from replacing a list, and a replacement
        // swaps the whole collection, defaults included. Record equality compares these
        // collections by reference, so two instances with equal URLs in different arrays are not
        // equal.
        private init => captiveDomains = value;
    }

    /// <summary>
    /// Gets certificate URLs.
    /// </summary>
    [DataMember(Name = "cert_urls", IsRequired = true)]
    public ICollection<Uri> CertificateDomains
    {
        get => certificateDomains;
        private init => certificateDomains = value;
    }
}
