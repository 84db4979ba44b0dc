/*
 * Declares the event contract tagged "nTile", whose only data is a string notes property tagged
 * "notes"; implementations must also support cloning and serialization.
 */
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using Foundation.Common;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;


namespace Calnoren.Service.Application
{
    [EventMetadata( "nTile" )]
    public interface INTileEvent : IMetaEvent<INTileEvent>, ICloneable<INTileEvent>, ISerializable
    {
        [PropertyMetadata( "notes" )]
        string Notes { get; set; }
    }
}
