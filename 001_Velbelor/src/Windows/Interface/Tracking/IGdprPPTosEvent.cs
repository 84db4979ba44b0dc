/*
 * Declares the "gdpr_pptos" tracking event; its one Notes string property has no property metadata
 * attribute.
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Velbelor.Windows.Interface.Tracking
{
    [EventMetadata("gdpr_pptos")]
    public interface IGdprPPTosEvent : IMetaEvent<IGdprPPTosEvent>
    {
        string Notes { get; set; }
    }
}
