/*
 * View tracking event tagged "ui_view" that carries a notes string and a placement string.
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking
{
    [EventMetadata("ui_view")]
    public interface IUIViewEvent : IMetaEvent<IUIViewEvent>
    {
        string Notes { get; set; }
        string Placement { get; set; }
    }
}
