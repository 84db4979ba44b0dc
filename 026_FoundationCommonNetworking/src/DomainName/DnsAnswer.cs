/*
 * Pairs one domain string with one IP address, both set once in the constructor and read back
 * through getters; the readonly fields mean an instance never changes after construction.
 */
using System.Net;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Common.Networking.DomainName {
    public sealed class DnsAnswer {
        private readonly string m_Domain;
        private readonly IPAddress m_Address;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DnsAnswer(string domain, IPAddress address) {
            // Both arguments are checked before either field is assigned.
            Check.NotNull(domain, nameof(domain));
            Check.NotNull(address, nameof(address));

            m_Domain = domain;
            m_Address = address;
        }

        public string Domain {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => m_Domain;
        }

        public IPAddress Address {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => m_Address;
        }
    }
}
