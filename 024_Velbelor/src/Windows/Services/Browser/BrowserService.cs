using Foundation.Common;
using NLog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Velbelor.Windows.Dialogs.Service;

namespace Velbelor.Windows.Services.Browser
{
    /// <summary>
    /// BrowserService Class implements pattern 'IBrowserService'.
    /// </summary>
    internal sealed class BrowserService : IBrowserService
    {
        #region Constructor

        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserService"/> class.
        /// </summary>
        /// <param name="dialogService">The dialog service.</param>
        public BrowserService(IDialogService dialogService)
        {
            DialogService = dialogService.CheckArgumentNull("dialogService");
        }
        #endregion

        #region Members

        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        /// <value>The dialog service.</value>
        private IDialogService DialogService { get; }
        #endregion

        #region IBrowserService Members

        /// <summary>
        /// Opens the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        public void OpenUrl(Uri url)
        {
            url.CheckArgumentNull("url");
            Logger.Trace(CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.BrowserService_OpenUrl, url);

            try
            {
                // Process.Start with a URL string hands it to the shell, so it opens in whatever
                // browser the user has set as default.
                Process.Start(url.ToString());
            }
            catch (Win32Exception e)
            {
                Logger.Error(e, CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.BrowserService_FailedToOpen, url);
                // The dialog reuses the log's format resource, so the user sees the same text that
                // was written to the log.
                var message = string.Format(CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.BrowserService_FailedToOpen, url);
                DialogService.ShowError(message);
            }
        }
        #endregion
    }
}
