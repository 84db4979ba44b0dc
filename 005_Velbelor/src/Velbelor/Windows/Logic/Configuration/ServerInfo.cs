/*
 * Plain data holder for one VPN server: country, address, title, port and login details.
 */
namespace Velbelor.Windows.Logic.Configuration
{
    public sealed class ServerInfo
    {
        public string Country { get; set; }

        public string Address { get; set; }

        public string Title { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
