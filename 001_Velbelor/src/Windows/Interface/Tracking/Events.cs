/*
 * Declares tracking event contracts as property-only interfaces. Each one is tagged with an event
 * name through EventMetadata and bound to IMetaEvent over its own type. IUIClickEvent carries the
 * shared click fields. The error and switch click interfaces extend it, reuse the same "ui_click"
 * name, and add one field each. Purchase and view events stand alone under their own names.
 */
namespace Velbelor.Windows.Interface.Tracking
{
    using Foundation.Common.Tracking;
    using Foundation.Common.Tracking.Declarative;

    /// <summary>
    /// Because it also extends IUIClickEvent, this type implements IMetaEvent for both itself and
    /// IUIClickEvent.
    /// </summary>
    [EventMetadata("ui_click")]
    public interface IUIClickWithErrorEvent : IMetaEvent<IUIClickWithErrorEvent>, IUIClickEvent {
        string Error { get; set; }
    }

    /// <summary>
    ///     Интерфейс переключения свитчера.
    /// </summary>
    [EventMetadata("ui_click")]
    public interface IUISwitchClickEvent : IMetaEvent<IUISwitchClickEvent>, IUIClickEvent {
        bool Enabled { get; set; }
    }

    /// <summary>
    ///     Интерфейс покупки.
    /// </summary>
    [EventMetadata("purchase_successful")]
    public interface IPurchaseSuccessfulEvent: IMetaEvent<IPurchaseSuccessfulEvent> {
        string Placement { get; set; }
        string Source { get; set; }
        string TransactionId { get; set; }
        string Sku { get; set; }
    }

    /// <summary>
    ///     Базовый интерфейс всех кликов.
    /// </summary>
    [EventMetadata("ui_click")]
    public interface IUIClickEvent : IMetaEvent<IUIClickEvent> {
       string Notes { get; set; }
       string ProductSku { get; set; }
       string Placement { get; set; }
       string Action { get; set; }
    }
    
    /// <summary>
    ///     Базовый интерфейс всех просмотров.
    /// </summary>
    [EventMetadata("ui_view")]
    public interface IUIViewEvent : IMetaEvent<IUIViewEvent> {
        string Notes { get; set; }
        string Placement { get; set; }
    }
}
