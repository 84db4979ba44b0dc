/*
 * Code-behind for a window header user control that keeps its settings as dependency properties.
 * These are visibility flags for the menu, back and minimize buttons and the logo, the logo's
 * horizontal alignment, and two strings, Placement and Header. The wrappers only forward to
 * GetValue and SetValue. XAML and bindings set the values without passing through them, so any
 * reaction to a change belongs in property metadata, not in a setter.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velbelor.Windows.Interface.Controls
{
	public partial class WindowHeader : UserControl
	{
		/// <summary>
		/// Defaults: the menu, back and logo flags are false, IsMinimizeVisible is true, Header and
		/// Placement are null and LogoAlignment is Center.
		/// </summary>
		public static readonly DependencyProperty IsMenuVisibleProperty = DependencyProperty.Register("IsMenuVisible", typeof (bool), typeof (WindowHeader), new PropertyMetadata(false));

		public static readonly DependencyProperty IsBackVisibleProperty = DependencyProperty.Register("IsBackVisible", typeof (bool), typeof (WindowHeader), new PropertyMetadata(false));

		public static readonly DependencyProperty IsMinimizeVisibleProperty = DependencyProperty.Register("IsMinimizeVisible", typeof (bool), typeof (WindowHeader), new PropertyMetadata(true));

		public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement", typeof (string), typeof (WindowHeader), new PropertyMetadata(null));

		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof (string), typeof (WindowHeader), new PropertyMetadata(null));

		public static readonly DependencyProperty IsLogoVisibleProperty = DependencyProperty.Register("IsLogoVisible", typeof (bool), typeof (WindowHeader), new PropertyMetadata(false));

		public static readonly DependencyProperty LogoAlignmentProperty =
			DependencyProperty.Register("LogoAlignment", typeof (HorizontalAlignment), typeof (WindowHeader), new PropertyMetadata(HorizontalAlignment.Center));

		public WindowHeader()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Typed as HorizontalAlignment, so Left, Center, Right and Stretch are the accepted
		/// values.
		/// </summary>
		public HorizontalAlignment LogoAlignment
		{
			get { return (HorizontalAlignment)GetValue(LogoAlignmentProperty); }
			set { SetValue(LogoAlignmentProperty, value); }
		}

		public bool IsLogoVisible
		{
			get { return (bool)GetValue(IsLogoVisibleProperty); }
			set { SetValue(IsLogoVisibleProperty, value); }
		}

		public bool IsMenuVisible
		{
			get { return (bool) GetValue(IsMenuVisibleProperty); }
			set { SetValue(IsMenuVisibleProperty, value); }
		}

		public bool IsBackVisible
		{
			get { return (bool) GetValue(IsBackVisibleProperty); }
			set { SetValue(IsBackVisibleProperty, value); }
		}

		public bool IsMinimizeVisible
		{
			get { return (bool) GetValue(IsMinimizeVisibleProperty); }
			set { SetValue(IsMinimizeVisibleProperty, value); }
		}

		public string Placement
		{
			get { return (string) GetValue(PlacementProperty); }
			set { SetValue(PlacementProperty, value); }
		}

		public string Header
		{
			get { return (string) GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}
	}
}
