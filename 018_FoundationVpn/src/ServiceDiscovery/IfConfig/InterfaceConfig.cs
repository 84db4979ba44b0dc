/*
 * Carries the TUN/TAP interface setup method for the "if_config" discovery section. The serializer
 * sees only the string member "method". SetupMethod is excluded from serialization and exposes the
 * parsed enum to code, and Method converts between the two forms in each direction. Unknown or
 * unparsable text falls back to DHCP, and the constructor also starts at DHCP. Default builds a
 * new instance on every read, so each caller gets its own object, unlike the shared static
 * defaults of the gpr and uapi contracts.
 */
using System.Runtime.Serialization;
using Foundation.Vpn.SystemNetwork;

namespace Foundation.Vpn.ServiceDiscovery.IfConfig
{
    [DataContract(
        Name = "if_config",
        Namespace = "urn:sd"
    )]
    public class InterfaceConfig
    {
        private TunTapSetupMethod setupMethod;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InterfaceConfig()
        {
            setupMethod = TunTapSetupMethod.DHCP;
        }

        /// <summary>
        /// A new object is created on each access, so callers cannot affect one another through the
        /// returned default.
        /// </summary>
        public static InterfaceConfig Default
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new InterfaceConfig
                {
                    SetupMethod = TunTapSetupMethod.DHCP
                };
            }
        }

        /// <summary>
        /// Excluded from serialization; the value travels only through the string Method property.
        /// </summary>
        [IgnoreDataMember]
        public TunTapSetupMethod SetupMethod
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return setupMethod;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                setupMethod = value;
            }
        }

        [DataMember(
            Name = "method",
            IsRequired = false
        )]
        internal string Method
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return SetupMethod.ToString();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                TunTapSetupMethod method;
                // The second argument makes parsing case-insensitive, so "dhcp" and "DHCP" both
                // give TunTapSetupMethod.DHCP. Enum.TryParse also accepts numeric text such as
                // "1".
                if (System.Enum.TryParse(value, true, out method))
                {
                    SetupMethod = method;
                }
                else
                {
                    // Null, empty or unknown text, for example "bogus", falls back to DHCP instead
                    // of throwing, so a bad value never fails deserialization.
                    SetupMethod = TunTapSetupMethod.DHCP;
                }
            }
        }
    }
}
