/*
 * Immutable pair of a network name and a flag for whether that network was judged safe, both fixed
 * at construction.
 */
namespace Foundation.Common.Networking
{
    public sealed class WlanAdapterInfo
    {
        private readonly string _name;
        private readonly bool _isSafeNetwork;

        public WlanAdapterInfo(string name, bool isSafeNetwork)
        {
            _name = name;
            _isSafeNetwork = isSafeNetwork;
        }

        public string Name => _name;

        public bool IsSafeNetwork => _isSafeNetwork;
    }
}
