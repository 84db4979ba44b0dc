using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract(Name = "if_config", Namespace = "urn:sd")]
    public class InterfaceConfig
    {
        public static InterfaceConfig Default => new InterfaceConfig
        {
            SetupMethod = TunTapSetupMethod.DHCP
        };        

        [IgnoreDataMember]
        public TunTapSetupMethod SetupMethod { get; private set; } = TunTapSetupMethod.DHCP;

        [DataMember(Name = "method", IsRequired = false)]
        internal string Method
        {
            get => SetupMethod.ToString();
            // Parsing ignores case, so "dhcp" maps to DHCP; any unrecognised or null value falls
            // back to Static, not the DHCP default.
            set => SetupMethod = System.Enum.TryParse(value, true, out TunTapSetupMethod setupMethod)
                ? setupMethod
                : TunTapSetupMethod.Static;
        }
    }
}
