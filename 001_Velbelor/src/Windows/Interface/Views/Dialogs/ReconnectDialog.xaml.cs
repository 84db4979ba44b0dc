/*
 * Code-behind for a dialog view; Unity injects the view model through a property that just wraps
 * DataContext.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for ReconnectDialog.xaml
	/// </summary>
	public sealed partial class ReconnectDialog : UserControl
	{
		/// <inheritdoc />
		public ReconnectDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.ReconnectDialogViewModel ViewModel
		{
			// The getter casts DataContext and throws if something else set a different type
			// there.
			get => (ViewModels.Dialogs.ReconnectDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
