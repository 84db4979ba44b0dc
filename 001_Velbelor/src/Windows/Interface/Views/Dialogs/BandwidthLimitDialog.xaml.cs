/*
 * Code-behind for a dialog view: it loads its XAML, and Unity supplies the view model, which is
 * stored as the DataContext for bindings.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for BandwidthLimitDialog.xaml
	/// </summary>
	public partial class BandwidthLimitDialog : UserControl
	{
		/// <inheritdoc />
		public BandwidthLimitDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.BandwidthLimitDialogViewModel ViewModel
		{
			// The cast throws if DataContext was replaced by another type.
			get => (ViewModels.Dialogs.BandwidthLimitDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
