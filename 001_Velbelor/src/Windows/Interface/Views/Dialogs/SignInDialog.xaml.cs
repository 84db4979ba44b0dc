/*
 * Code-behind for a dialog view: it loads the XAML and keeps the Unity-injected view model as its
 * DataContext.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for SignInDialog.xaml
	/// </summary>
	public sealed partial class SignInDialog : UserControl
	{
		/// <inheritdoc />
		public SignInDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.SignInDialogViewModel ViewModel
		{
			// Casting means a read throws if DataContext was set to another type.
			get => (ViewModels.Dialogs.SignInDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
