/*
 * Holds the text a message dialog shows. Each navigation to the dialog reads it from the "Message"
 * navigation parameter, and SetProperty raises change notification so bound views refresh.
 */
using Prism.Regions;
using Velbelor.Windows.Infrastructure;

namespace Velbelor.Windows.Dialogs.ViewModels
{
    public sealed class MessageDialogViewModel : DialogViewModel
    {
        private string m_Message;

        public string Message
        {
            get => m_Message;
            set => this.SetProperty(ref m_Message, value);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            navigationContext.RequireNotNull(nameof(navigationContext));
            base.OnNavigatedTo(navigationContext);
            // A parameter value that is not a string makes this cast throw InvalidCastException.
            Message = (string)navigationContext.Parameters["Message"];
        }
    }
}
