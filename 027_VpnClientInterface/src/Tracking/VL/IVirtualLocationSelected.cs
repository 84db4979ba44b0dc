/*
 * Tracking event interface holding a single Location string and no EventMetadata attribute.
 */
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking.VL
{
    public interface IVirtualLocationSelected : IMetaEvent<IVirtualLocationSelected>
    {
        string Location { get; set; }
    }
}
