/*
 * Holds the data that describes the product inside the service. Setters are internal, so only this
 * assembly fills the values, while other code reads them through IProductInstance.
 */
using Foundation.Common.Data;
using Foundation.Vpn.Sdk;
using System.Collections.Generic;

namespace Calnoren.Service.Core
{
    internal sealed class ServiceProductInstance : IProductInstance
    {
        public string FullImageName { get; internal set; }
        
        public string DisplayName { get; internal set; }

        public string PrimaryCanonicalName { get; internal set; }

        public ICollection<string> AlternativeCanonicalNames { get; internal set; }
        
        public string Brand { get; internal set; }
        
        public System.Version Version { get; internal set; }
        
        public int Release { get; internal set; }
        public string PackageId { get; internal set; }
        
        /// <summary>
        /// Channel, Tag and DeviceHash are value providers rather than plain strings, so readers
        /// get the value current at read time.
        /// </summary>
        public IValueProvider<string> Channel { get; internal set; }
        
        public IValueProvider<string> Tag { get; internal set; }

        public IValueProvider<string> DeviceHash { get; internal set; }
    }
}
