/*
 * Code-behind for a dialog view that loads its XAML and takes an injected view model as its
 * DataContext, so bindings resolve against it.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for EmailVerificationDialog.xaml
	/// </summary>
	public sealed partial class EmailVerificationDialog : UserControl
	{
		/// <inheritdoc />
		public EmailVerificationDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.EmailVerificationDialogViewModel ViewModel
		{
			// Reading back casts DataContext, which throws if it holds another type.
			get => (ViewModels.Dialogs.EmailVerificationDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
