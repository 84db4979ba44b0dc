/*
 * Free-form toggle map for the experiments section, keyed by name with values of any type.
 */
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.Experiments
{
    /// <remarks><see cref="ExperimentTogglesDiscoverer"/></remarks>
    [System.Serializable]
    public class ExperimentsToggles : System.Collections.Generic.Dictionary<string, object>
    {
        public ExperimentsToggles()
        {
        }

        /// <summary>
        /// Needed for ISerializable round trips: Dictionary restores its entries from the
        /// serialization info passed here.
        /// </summary>
        protected ExperimentsToggles(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
