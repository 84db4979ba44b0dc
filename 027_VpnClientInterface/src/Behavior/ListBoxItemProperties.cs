/*
 * Defines two attached properties for list items. IsPressed is the flag written by
 * ListBoxItemIsPressedBehavior. IsPressedBehaviorAttached is a switch whose change callback adds
 * or removes that behavior, so markup can turn it on with a property setter. Each accessor rejects
 * a null element through Check.NotNull before reading or writing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Foundation.Annotations;

namespace Velbelor.Windows.Interface.Behavior
{
    public static class ListBoxItemProperties
    {
        public static readonly DependencyProperty IsPressedBehaviorAttachedProperty =
            DependencyProperty.RegisterAttached("IsPressedBehaviorAttached", typeof (bool),
                                                typeof (ListBoxItemProperties),
                                                new PropertyMetadata(false, HandleIsPressedBehaviorAttachedPropertyChanged));

        /// <summary>
        /// No metadata is given, so the value defaults to false and has no change callback.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.RegisterAttached("IsPressed", typeof (bool), typeof (ListBoxItemProperties));

        public static bool GetIsPressed([NotNull] DependencyObject element)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            return (bool)element.GetValue(IsPressedProperty);
        }

        public static void SetIsPressed([NotNull] DependencyObject element, bool value)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            element.SetValue(IsPressedProperty, value);
        }

        public static bool GetIsPressedBehaviorAttached([NotNull] DependencyObject element)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            return (bool)element.GetValue(IsPressedBehaviorAttachedProperty);
        }

        public static void SetIsPressedBehaviorAttached([NotNull] DependencyObject element, bool value)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            element.SetValue(IsPressedBehaviorAttachedProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes; elements that are not a ListBoxItem are
        /// ignored.
        /// </summary>
        private static void HandleIsPressedBehaviorAttachedPropertyChanged(DependencyObject element,
                                                                           DependencyPropertyChangedEventArgs args)
        {
            var listBoxItem = element as ListBoxItem;
            if (listBoxItem != null)
            {
                var attached = (bool) args.NewValue;
                var behaviors = Interaction.GetBehaviors(listBoxItem);
                // Looks for an existing instance first, so setting true twice never adds a second
                // behavior, and setting false on an item without one does nothing.
                var behavior = behaviors.FirstOrDefault(x => x is ListBoxItemIsPressedBehavior);
                if (!attached && behavior != null)
                {
                    // Removing the behavior from the collection detaches it, which unhooks its
                    // mouse handlers.
                    behaviors.Remove(behavior);
                }
                else if (attached && behavior == null)
                {
                    behaviors.Add(new ListBoxItemIsPressedBehavior());
                }
            }
        }
    }
}
