/*
 * Describes the running product. Names and brand are fixed, version and release come from the
 * entry assembly, and the image path comes from the current process. Channel, service discovery
 * channel, tag and device hash are exposed as value providers: the channel is read once from the
 * system data container, the next two are fixed empty strings, and the device hash comes from an
 * instance id factory backed by that same container. All values are set in the constructor and
 * never reassigned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Extensions;
using Foundation.Common.Security.Instance;
using Foundation.Sdk;

namespace Velbelor.Shared
{
    internal sealed class VelbelorProductInstance : VelbelorStaticProductInfo, IProductInstance, IStaticProductInfo
    {
        #region Variables

        private readonly string _fullImageName;
        private readonly string _displayName;
        private readonly ICollection<string> _alternativeCanonicalNames;
        private readonly string _brand;
        private readonly Version _version;
        private readonly int _release;
        private readonly string _packageId;
        private readonly IValueProvider<string> _channel;
        private readonly IValueProvider<string> _serviceDiscoveryChannel;
        private readonly IValueProvider<string> _tag;
        private readonly IValueProvider<string> _deviceHash;

        #endregion

        #region Constructors

        /// <summary>
        /// Requires a data container catalog; the null check runs before any process or assembly
        /// lookup.
        /// </summary>
        public VelbelorProductInstance(IDataContainerCatalog dataContainerCatalog)
        {
            Check.NotNull(dataContainerCatalog, nameof(dataContainerCatalog));

            var mainEntryAssembly = Assembly.GetEntryAssembly();

            // MainModule can be null, in which case the image name becomes an empty string instead
            // of null.
            _fullImageName = Process.GetCurrentProcess().MainModule?.FileName ?? string.Empty;
            _displayName = "Velbelor";
            _alternativeCanonicalNames = Array.AsReadOnly(new[] { "Velbelor" });
            _brand = "Velbelor";
            _packageId = "Velbelor.Client.Desktop.MainApp";
            _version = mainEntryAssembly.GetProductVersionShort();
            _release = mainEntryAssembly.GetProductRelease();
            // The stored value is wrapped once, so later writes to the container are not seen
            // through Channel.
            _channel = ValueProvider.Create(GetChannel(dataContainerCatalog));
            _serviceDiscoveryChannel = ValueProvider.Create(string.Empty);
            _tag = ValueProvider.Create(string.Empty);
            _deviceHash = InstanceIdFactory.CreateValueProvider("DeviceHash", InstanceIdVersionFactory.CreateVersionProvider(dataContainerCatalog.SystemDataContainer), true);
        }

        #endregion

        #region IProductInstance and IStaticProductInfo members

        public string FullImageName => _fullImageName;

        public string DisplayName => _displayName;

        public ICollection<string> AlternativeCanonicalNames => _alternativeCanonicalNames;

        public string Brand => _brand;

        public Version Version => _version;

        public int Release => _release;

        public string PackageId => _packageId;

        public IValueProvider<string> Channel => _channel;

        public IValueProvider<string> ServiceDiscoveryChannel => _serviceDiscoveryChannel;

        public IValueProvider<string> Tag => _tag;

        public IValueProvider<string> DeviceHash => _deviceHash;

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the stored channel from the system data container, with an empty string as the
        /// default value.
        /// </summary>
        private static string GetChannel(IDataContainerCatalog dataContainerCatalog)
        {
            return dataContainerCatalog.SystemDataContainer.CreateValuable("<channel key>", string.Empty).Value;
        }

        #endregion
    }
}
