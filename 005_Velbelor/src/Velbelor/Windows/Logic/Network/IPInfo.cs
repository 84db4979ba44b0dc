/*
 * Plain data holder for an IP address and its country name and code.
 */
namespace Velbelor.Windows.Logic.Network
{
    public sealed class IPInfo
    {
        public string Country { get; set; }
        public string IPAddress { get; set; }
        public string CountryCode { get; set; }
    }
}
