/*
 * Code-behind for a dialog view that loads its XAML; its view model arrives by Unity property
 * injection and becomes the DataContext.
 */
using System.Windows.Controls;
using Unity;

namespace Velbelor.Windows.Interface.Views.Dialogs
{
	/// <summary>
	///     Interaction logic for SecondOptinDialog.xaml
	/// </summary>
	public sealed partial class SecondOptinDialog : UserControl
	{
		/// <inheritdoc />
		public SecondOptinDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		internal ViewModels.Dialogs.SecondOptinDialogViewModel ViewModel
		{
			// Throws on read if DataContext holds a different type.
			get => (ViewModels.Dialogs.SecondOptinDialogViewModel) DataContext;
			set => DataContext = value;
		}
	}
}
