/*
 * Code-behind for a user control that exposes two string dependency properties, Placement and
 * Notes. Both are registered without metadata, so they default to null, and their wrappers only
 * forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velbelor.Windows.Interface.Controls
{
	public partial class LinkingButton : UserControl
	{
		public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement", typeof (string), typeof (LinkingButton));

		public static readonly DependencyProperty NotesProperty = DependencyProperty.Register("Notes", typeof (string), typeof (LinkingButton));

		public LinkingButton()
		{
			InitializeComponent();
		}

		public string Notes
		{
			get { return (string) GetValue(NotesProperty); }
			set { SetValue(NotesProperty, value); }
		}

		public string Placement
		{
			get { return (string) GetValue(PlacementProperty); }
			set { SetValue(PlacementProperty, value); }
		}
	}
}
