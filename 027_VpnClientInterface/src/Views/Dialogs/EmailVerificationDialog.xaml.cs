/*
 * Code-behind for the email verification dialog: the constructor loads the markup, and Unity
 * property injection sets ViewModel, which becomes the dialog's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for EmailVerificationDialog.xaml
    /// </summary>
    public sealed partial class EmailVerificationDialog : UserControl {
        public EmailVerificationDialog() {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal EmailVerificationDialogViewModel ViewModel
        {
            // Reading returns whatever DataContext holds, cast to the view model type; a null
            // DataContext gives null.
            get { return (EmailVerificationDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
