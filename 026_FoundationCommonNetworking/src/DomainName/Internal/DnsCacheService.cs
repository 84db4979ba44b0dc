/*
 * Implements IDnsCacheService by forwarding ClearCache to DnsCache.Clear, keeping no state of its
 * own.
 */
using System.Runtime.CompilerServices;

namespace Foundation.Common.Networking.DomainName.Internal {
    internal sealed class DnsCacheService : IDnsCacheService {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCache() {
            DnsCache.Clear();
        }
    }
}
