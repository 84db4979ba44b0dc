/*
 * Opens a URL by passing its string form to Process.Start, which launches the system handler for
 * it. If the launch fails with a Win32Exception, the failure is logged and an error message is
 * shown through the dialog service instead of being thrown.
 */
namespace Velbelor.Windows.Services.Browser
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using Foundation.Annotations;
    using NLog;
    using Velbelor.Windows.Dialogs.Service;
    using Velbelor.Windows.Services.Properties;

    internal sealed class BrowserService : IBrowserService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public BrowserService(IDialogService dialogService)
        {
            DialogService = Check.NotNull(dialogService, nameof(dialogService));
        }

        private IDialogService DialogService { get; }

        public void OpenUrl(Uri url)
        {
            // A null url throws here, before any logging or launch.
            Check.NotNull(url, nameof(url));

            Logger.Trace(CultureInfo.InvariantCulture, "Open url: '{0}'", url);

            try
            {
                Process.Start(url.ToString());
            }
            catch (Win32Exception ex)
            {
                // Only Win32Exception is handled; other exceptions from Process.Start reach the
                // caller.
                Logger.Error(ex, CultureInfo.InvariantCulture, "Could not open url: {0}", url);
                // The resource format receives the url as its first placeholder.
                string message = string.Format(CultureInfo.InvariantCulture, Resources.BrowserService_FailedToOpen, url);
                DialogService.ShowError(message);
            }
        }
    }
}
