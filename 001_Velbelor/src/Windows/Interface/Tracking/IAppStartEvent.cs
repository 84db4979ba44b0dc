/*
 * Declares the "app_start" tracking event, whose Reason property is tagged with the metadata name
 * "m_reason".
 */
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using Foundation.Common.Data.Declarative;

namespace Velbelor.Windows.Interface.Tracking
{
    [EventMetadata("app_start")]
    public interface IAppStartEvent : IMetaEvent<IAppStartEvent>
    {
        [PropertyMetadata("m_reason")]
        string Reason { get; set; }
    }
}
