/*
 * Describes a simple UI event as WPF dependency properties, so Action, Notes, Placement,
 * ProductSku and Parameter can be set or bound in XAML. CreateUIClickEvent turns the current
 * values into an IUIClickEvent on request. The class derives from Freezable, which requires the
 * CreateInstanceCore override that WPF calls when it copies the object.
 */
using System.Windows;
using Foundation.Common.Data;
using Foundation.Annotations;

namespace Velbelor.Windows.Interface.Tracking
{
    /// <summary>
    /// Use this class to track simple UI events:
    /// Page Load - *Action* page.  Found button *Placement*
    /// Action - *Action* Found button *Placement*
    /// </summary>
    [UsedImplicitly]
    public sealed class UIEventDescription : Freezable
    {
        /// <summary>
        /// These properties are registered without metadata, so each one defaults to null and has
        /// no change callback.
        /// </summary>
        public static readonly DependencyProperty ActionProperty     = DependencyProperty.Register("Action", typeof (string), typeof (UIEventDescription));
        public static readonly DependencyProperty NotesProperty      = DependencyProperty.Register("Notes", typeof (string), typeof (UIEventDescription));
        public static readonly DependencyProperty PlacementProperty  = DependencyProperty.Register("Placement", typeof (string), typeof (UIEventDescription));
        public static readonly DependencyProperty ProductSkuProperty = DependencyProperty.Register("ProductSku", typeof (string), typeof (UIEventDescription));
        public static readonly DependencyProperty ParameterProperty  = DependencyProperty.Register("Parameter", typeof(object), typeof(UIEventDescription));

        public string Action
        {
            get { return (string)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        public string Notes
        {
            get { return (string)GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }

        public string Placement
        {
            get { return (string)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public string ProductSku
        {
            get { return (string)GetValue(ProductSkuProperty); }
            set { SetValue(ProductSkuProperty, value); }
        }

        public object Parameter
        {
            get { return GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        /// <summary>
        /// Creates an IUIClickEvent for tracking
        /// </summary>
        public IUIClickEvent CreateUIClickEvent()
        {
            // Only the four string properties are copied, so Parameter is not part of the event.
            // The values are read at call time, and later changes to the properties or their
            // bindings do not affect an event that has already been created.
            var evt    = DataContract.Create<IUIClickEvent>();
            evt.Action     = Action;
            evt.Notes      = Notes;
            evt.Placement  = Placement;
            evt.ProductSku = ProductSku;

            return evt;
        }

        /// <summary>
        /// Freezable clones by calling this method and then copying the property values, so it must
        /// return a fresh instance of this exact type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new UIEventDescription();
        }
    }
}
