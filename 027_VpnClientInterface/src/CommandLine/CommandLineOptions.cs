using System;

namespace Vpn.Client.Interface.CommandLine
{
    public sealed class CommandLineOptions
    {
        /// <summary>
        /// Used when no --reason switch is given or its value is missing.
        /// </summary>
        public string Reason { get; set; } = "m_icon";
        public Uri CustomUri { get; set; }
    }
}
