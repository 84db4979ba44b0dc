/*
 * A Freezable holder of tracking fields that XAML can set or bind, for example as a command
 * parameter. CreateUIClickEvent copies Action, Notes, Placement and ProductSku into a newly
 * created click-event contract.
 */
using System.Windows;
using Foundation.Common.Data;

namespace Vpn.Client.Interface.Tracking
{
    public sealed class UIEventDescription : Freezable
    {
        /// <summary>
        /// These are dependency properties rather than plain CLR properties, so XAML bindings can
        /// supply the values.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register(
            nameof(Action),
            typeof(string),
            typeof(UIEventDescription));

        public string Action
        {
            get => (string) GetValue(ActionProperty);
            set => SetValue(ActionProperty, value);
        }

        public static readonly DependencyProperty NotesProperty = DependencyProperty.Register(
            nameof(Notes),
            typeof(string),
            typeof(UIEventDescription));

        public string Notes
        {
            get => (string) GetValue(NotesProperty);
            set => SetValue(NotesProperty, value);
        }

        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register(
            nameof(Placement),
            typeof(string),
            typeof(UIEventDescription));

        public string Placement
        {
            get => (string) GetValue(PlacementProperty);
            set => SetValue(PlacementProperty, value);
        }

        public static readonly DependencyProperty ProductSkuProperty = DependencyProperty.Register(
            nameof(ProductSku),
            typeof(string),
            typeof(UIEventDescription));

        public string ProductSku
        {
            get => (string) GetValue(ProductSkuProperty);
            set => SetValue(ProductSkuProperty, value);
        }

        public static readonly DependencyProperty ParameterProperty = DependencyProperty.Register(
            nameof(Parameter),
            typeof(object),
            typeof(UIEventDescription));

        /// <summary>
        /// It is typed as object, so markup can attach any extra value to the description.
        /// </summary>
        public object Parameter
        {
            get => GetValue(ParameterProperty);
            set => SetValue(ParameterProperty, value);
        }

        /// <summary>
        /// Reads the property values at the moment of the call, so a later binding change does not
        /// alter an event that was already built.
        /// </summary>
        public IUIClickEvent CreateUIClickEvent()
        {
            var result = DataContract.Create<IUIClickEvent>();

            result.Action = Action;
            result.Notes = Notes;
            result.Placement = Placement;
            result.ProductSku = ProductSku;

            return result;
        }

        /// <summary>
        /// Freezable requires this factory so WPF can create copies of the description.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new UIEventDescription();
        }
    }
}
