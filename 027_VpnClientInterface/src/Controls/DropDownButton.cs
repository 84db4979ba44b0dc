/*
 * Turns a toggle button into a drop-down opener. Clicking opens the attached ContextMenu, the
 * checked look follows the menu's IsOpen through a binding, and the menu is positioned against the
 * button by a custom placement callback. Assigning Menu wires the new menu up once with the
 * DataContext, the placement target and the callback, and later DataContext changes on the button
 * are copied to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Velbelor.Windows.Interface.Controls
{
	public class DropDownButton : ToggleButton
	{
		/// <summary>
		/// Read by the placement callback each time the menu is placed: true puts the menu's top at
		/// the button's bottom edge, false at the button's top edge.
		/// </summary>
		public static readonly DependencyProperty IsBottomPlacementProperty =
			DependencyProperty.Register("IsBottomPlacement", typeof (bool), typeof (DropDownButton), new PropertyMetadata(false));

		public static readonly DependencyProperty MenuProperty =
			DependencyProperty.Register("Menu", typeof (ContextMenu), typeof (DropDownButton), new UIPropertyMetadata(null, OnMenuChanged));

		public DropDownButton()
		{
			// Binding IsChecked to the menu's IsOpen makes the button look pressed while the menu
			// is open and released once it closes.
			Binding binding = new Binding("Menu.IsOpen") {Source = this};
			SetBinding(IsCheckedProperty, binding);

			// A ContextMenu is shown in its own popup and does not inherit the button's
			// DataContext, so it is copied over by hand.
			DataContextChanged += (sender, args) =>
			                      {
				                      if (Menu != null)
					                      Menu.DataContext = DataContext;
			                      };
		}

		public bool IsBottomPlacement
		{
			get { return (bool) GetValue(IsBottomPlacementProperty); }
			set { SetValue(IsBottomPlacementProperty, value); }
		}

		public ContextMenu Menu
		{
			get { return (ContextMenu) GetValue(MenuProperty); }
			set { SetValue(MenuProperty, value); }
		}

		private static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DropDownButton control = (DropDownButton)d;
			ContextMenu contextMenu = (ContextMenu)e.NewValue;
			if (contextMenu == null)
				return;
			contextMenu.DataContext = control.DataContext;
			contextMenu.PlacementTarget = control;
			contextMenu.Placement = PlacementMode.Custom;
			contextMenu.CustomPopupPlacementCallback += (size, targetSize, offset) =>
			                                            {
				                                            if (control.FlowDirection == FlowDirection.RightToLeft)
				                                            {
					                                            // Right-to-left: the offset is minus the button
					                                            // width, e.g. a 100-wide button gives x = -100.
					                                            double x = targetSize.Width*-1;
					                                            double y = control.IsBottomPlacement ? targetSize.Height : 0;
					                                            CustomPopupPlacement placement = new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal);
					                                            return new[] {placement};
				                                            }
				                                            else
				                                            {
					                                            // Left-to-right: lines up the menu's right edge with
					                                            // the button's, e.g. a 100-wide button and a
					                                            // 160-wide menu give x = 100 - 160 = -60.
					                                            double x = targetSize.Width - size.Width;
					                                            double y = control.IsBottomPlacement ? targetSize.Height : 0;
					                                            CustomPopupPlacement placement = new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal);
					                                            return new[] {placement};
				                                            }
			                                            };
		}

		/// <summary>
		/// Replaces the base toggle, so a click only opens the menu and the checked state changes
		/// solely through the IsOpen binding.
		/// </summary>
		protected override void OnClick()
		{
			if (Menu != null)
				Menu.IsOpen = true;
		}
	}
}
