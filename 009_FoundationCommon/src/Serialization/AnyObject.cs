using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Foundation.Common.Serialization
{
    /// <summary>
    /// Data contract for any object.
    /// </summary>
    [DataContract]
    public class AnyObject : IExtensibleDataObject
    {
        #region Properties

        /// <summary>
        /// Holds members the contract does not declare, so they survive a deserialize and
        /// reserialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
