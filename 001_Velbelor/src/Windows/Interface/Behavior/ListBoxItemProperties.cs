/*
 * Defines two attached boolean properties for list items. Changing IsPressedBehaviorAttached runs
 * a callback that adds a ListBoxItemIsPressedBehavior to the item's Interactivity behavior
 * collection, or removes it. That behavior then writes IsPressed as the mouse goes down, goes up
 * or leaves. Each accessor calls CheckArgumentNull on the element before it reads or writes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Velbelor.Windows.Interface.Behavior
{
    public static class ListBoxItemProperties
    {
        public static readonly DependencyProperty IsPressedBehaviorAttachedProperty = DependencyProperty.RegisterAttached(
                "IsPressedBehaviorAttached",
                typeof(bool),
                typeof(ListBoxItemProperties),
                new PropertyMetadata(false, IsPressedBehaviorAttachedPropertyChanged));

        /// <summary>
        /// Registered without metadata, so the default is false, the default of bool.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty = DependencyProperty.RegisterAttached(
                "IsPressed",
                typeof(bool),
                typeof(ListBoxItemProperties));

        public static bool GetIsPressed(DependencyObject element)
        {
            element.CheckArgumentNull(nameof(element));
            return (bool)element.GetValue(IsPressedProperty);
        }

        public static void SetIsPressed(DependencyObject element, bool value)
        {
            element.CheckArgumentNull(nameof(element));
            element.SetValue(IsPressedProperty, value);
        }

        public static bool GetIsPressedBehaviorAttached(DependencyObject element)
        {
            element.CheckArgumentNull(nameof(element));
            return (bool)element.GetValue(IsPressedBehaviorAttachedProperty);
        }

        public static void SetIsPressedBehaviorAttached(DependencyObject element, bool value)
        {
            element.CheckArgumentNull(nameof(element));
            element.SetValue(IsPressedBehaviorAttachedProperty, value);
        }

        private static void IsPressedBehaviorAttachedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not a ListBoxItem are ignored, so setting the property on them
            // changes nothing.
            if (d is ListBoxItem listBoxItem)
            {
                bool newValue = (bool)e.NewValue;
                BehaviorCollection behaviors = Interaction.GetBehaviors(listBoxItem);

                // Only the first existing instance is looked up, so an item never gains a second
                // IsPressed behavior through this callback.
                System.Windows.Interactivity.Behavior isPressedBehavior = behaviors.FirstOrDefault(x => x is ListBoxItemIsPressedBehavior);

                // Removes only when the new value is false and a behavior exists, and adds only
                // when it is true and none exists; setting true on an item that already has one
                // leaves that single instance.
                if (!newValue && isPressedBehavior != null)
                {
                    behaviors.Remove(isPressedBehavior);
                }
                else if (newValue && isPressedBehavior == null)
                {
                    behaviors.Add(new ListBoxItemIsPressedBehavior());
                }
            }
        }
    }
}
