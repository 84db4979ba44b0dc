/*
 * Checks whether a string is a bare email address.
 */
using System.Net.Mail;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal static class EmailValidation
    {
        public static bool IsValid(string email)
        {
            try
            {
                var address = new MailAddress(email);
                return address.Address == email;
            }
            catch
            {
                return false;
            }
        }
    }
}
