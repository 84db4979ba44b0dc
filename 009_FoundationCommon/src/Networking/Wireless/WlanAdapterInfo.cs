/*
 * Immutable record pairing an adapter name with a flag that marks its network as safe.
 */
using Foundation.Annotations;

namespace Foundation.Common.Networking.Wireless
{
    public sealed record WlanAdapterInfo
    {
        public WlanAdapterInfo(string name, bool isSafeNetwork)
        {
            // The name goes through Check.NotNull before it is stored.
            Name = Check.NotNull(name, nameof(name));
            IsSafeNetwork = isSafeNetwork;
        }

        public string Name { get; }

        public bool IsSafeNetwork { get; }
    }
}
