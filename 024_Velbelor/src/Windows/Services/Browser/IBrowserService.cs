/*
 * Declares a single call that opens the given Uri in a browser.
 */
using System;

namespace Velbelor.Windows.Services.Browser
{
    public interface IBrowserService
    {
        void OpenUrl(Uri url);
    }
}
