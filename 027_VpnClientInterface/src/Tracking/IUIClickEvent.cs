/*
 * Declares three click tracking events, all tagged "ui_click": a base with notes, SKU, placement
 * and action strings, plus two variants that add an error string or an enabled flag.
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking
{
    [EventMetadata("ui_click")]
    public interface IUIClickEvent : IMetaEvent<IUIClickEvent>
    {
        string Notes { get; set; }
        string ProductSku { get; set; }
        string Placement { get; set; }
        string Action { get; set; }
    }

    [EventMetadata("ui_click")]
    public interface IUIClickWithErrorEvent : IMetaEvent<IUIClickWithErrorEvent>, IUIClickEvent
    {
        string Error { get; set; }
    }

    [EventMetadata("ui_click")]
    public interface IUISwitchClickEvent : IMetaEvent<IUISwitchClickEvent>, IUIClickEvent
    {
        bool Enabled { get; set; }
    }
}
