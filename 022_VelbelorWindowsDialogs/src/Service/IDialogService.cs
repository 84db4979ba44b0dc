/*
 * Declares contracts for showing UserControl dialogs with Prism navigation parameters, reporting
 * messages, dismissing dialogs, and tracking dialog visibility.
 */
using System.Windows.Controls;

using Prism.Regions;

namespace Velbelor.Windows.Dialogs.Service
{
    public interface IDialogService
    {
        /// <summary>
        /// Callers may omit both arguments, passing null parameters and autohide false.
        /// </summary>
        void Show<TDialog>(NavigationParameters parameters = null,bool autohide=false) where TDialog : UserControl;

        void ShowError(string message);

        void ShowSuccess(string message);

        void DismissDialog();

        void PreviousDialog();
    }

    public interface IDialogVisibility
    {
        bool IsDialogVisible { get; set; }
    }
}
