/*
 * Code-behind for the signed-out dialog. A MessageDialogViewModel injected by Unity through
 * ViewModel becomes the DataContext for the view's bindings.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Dialogs.ViewModels;

namespace Velbelor.Windows.Dialogs.Views
{
    public sealed partial class SignedOutDialog : UserControl
    {
        public SignedOutDialog()
        {
            InitializeComponent();
        }

        [Dependency]
        internal MessageDialogViewModel ViewModel
        {
            // Throws InvalidCastException if DataContext holds another type.
            get { return (MessageDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
