/*
 * Builds byte-valued version providers for instance ids: one reads the version from a given system
 * data container under the provider's default key, the other returns a fixed value with no storage
 * behind it.
 */
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;

namespace Foundation.Common.Security.Instance
{
    public static class InstanceIdVersionFactory
    {
        public static IValueProvider<byte> CreateVersionProvider(IDataContainer systemDataContainer)
        {
            return new InstanceIdVersionProvider(systemDataContainer, InstanceIdVersionProvider.DefaultVersionKey);
        }

        public static IValueProvider<byte> CreateDefaultVersionProvider()
        {
            return ValueProvider.Create<byte>(4);
        }
    }
}
