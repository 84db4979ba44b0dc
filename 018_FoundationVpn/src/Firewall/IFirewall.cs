using System.Collections.Generic;

namespace Foundation.Vpn.Firewall
{
    /// <summary>Encapsulates operating system's firewall.</summary>
    public interface IFirewall
    {
        /// <summary>Gets or sets a value that specifies whether IP leak prevention is on or off.</summary>
        bool PreventIpLeak { get; set; }

        /// <summary>Gets or sets a value that specifies whether to kill the system's Internet connection if the VPN client abnormally exits.</summary>
        bool KillSwitch { get; set; }

        /// <summary>Gets or sets a list of processes allowed to bypass firewall's rules.</summary>
        IReadOnlyCollection<string> BypassProcesses { get; set; }

        /// <summary>Gets a value indicating whether the firewall is enabled.</summary>
        bool IsEnabled { get; }
    }
}
