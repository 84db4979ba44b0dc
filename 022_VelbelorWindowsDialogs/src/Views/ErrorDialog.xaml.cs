/*
 * Code-behind for the error dialog. Unity property injection supplies a MessageDialogViewModel,
 * which is stored as the DataContext that the XAML binds against.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Dialogs.ViewModels;

namespace Velbelor.Windows.Dialogs.Views
{
    public sealed partial class ErrorDialog : UserControl
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }

        [Dependency]
        internal MessageDialogViewModel ViewModel
        {
            // Throws InvalidCastException if DataContext was replaced with another type.
            get { return (MessageDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
