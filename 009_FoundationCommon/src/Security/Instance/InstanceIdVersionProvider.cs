using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;

namespace Foundation.Common.Security.Instance
{
    /// <summary>
    /// The instance-id layout version stored in a data container; the default version when none
    /// or one out of range is stored.
    /// </summary>
    internal sealed class InstanceIdVersionProvider : IValueProvider<byte>
    {
        public const string DefaultVersionKey = "InstanceIdVersion";

        private readonly IDataContainer _container;
        private readonly string _key;

        public InstanceIdVersionProvider(IDataContainer container, string key)
        {
            _container = container;
            _key = key;
        }

        public byte Value
        {
            get
            {
                var version = _container.Read(_key, InstanceIdVersions.DefaultVersion);
                return version < InstanceIdVersions.MinVersion || version > InstanceIdVersions.MaxVersion ? InstanceIdVersions.DefaultVersion : version;
            }
        }
    }
}
