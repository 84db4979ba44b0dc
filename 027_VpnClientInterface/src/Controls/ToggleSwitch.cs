/*
 * A toggle button with its own default style whose toggling also moves it to a CheckedVisual or
 * UncheckedVisual visual state.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Velbelor.Windows.Interface.Controls
{
	[TemplatePart(Name = CheckedState, Type = typeof(UIElement))]
	[TemplatePart(Name = UncheckedState, Type = typeof (UIElement))]
	public class ToggleSwitch : ToggleButton
	{
		private const string CheckedState = "CheckedVisual";
		private const string UncheckedState = "UncheckedVisual";

		public ToggleSwitch()
		{
			DefaultStyleKey = typeof (ToggleSwitch);
		}

		protected override void OnToggle()
		{
			// A null (indeterminate) value counts as unchecked here, so it becomes true.
			IsChecked = !(IsChecked == true);
			ChangeVisualState(true);
		}

		private void ChangeVisualState(bool useTransitions)
		{
			VisualStateManager.GoToState(this, IsChecked == true ? CheckedState : UncheckedState, useTransitions);
		}
	}
}
