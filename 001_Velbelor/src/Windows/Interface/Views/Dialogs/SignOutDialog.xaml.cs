/*
 * Code-behind for a dialog view whose view model is injected by Unity and stored directly as the
 * DataContext for bindings.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for SignOutDialog.xaml
	/// </summary>
	public sealed partial class SignOutDialog : UserControl
	{
		/// <inheritdoc />
		public SignOutDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.SignOutDialogViewModel ViewModel
		{
			// The getter throws if DataContext holds any other type.
			get => (ViewModels.Dialogs.SignOutDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
