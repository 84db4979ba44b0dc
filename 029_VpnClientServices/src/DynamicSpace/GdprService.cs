/*
 * Persists one flag recording that the GDPR notice was shown, kept in a "GDPR" sub-container of
 * the injected data container. Storage failures are logged and swallowed. A failed read reports
 * false, so the notice counts as not shown, and a failed write leaves the flag unchanged.
 */
namespace Velbelor.Windows.Services.DynamicSpace
{
    using Foundation.Common.Data;
    using NLog;
    using System;

    internal sealed class GdprService : IGdprService
    {
        private const string GDPRContainerName = "GDPR";
        private const string GDPRKey = "GDPRNoticeWasShown";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public GdprService(IDataContainer dataContainer)
        {
            // The sub-container is opened once here, and both methods reuse it.
            DataContainer = dataContainer.Open(GDPRContainerName);
        }

        private IDataContainer DataContainer { get; }

        public bool WasGdprNoticeShown()
        {
            try
            {
                // A missing key and a stored false both give false.
                return DataContainer.TryRead(GDPRKey, out bool value) && value;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to read GDPR notice information from the data container");
                return false;
            }
        }

        public void SetGdprNoticeShown()
        {
            try
            {
                DataContainer.Write(GDPRKey, true);
            }
            catch (Exception ex)
            {
                // The failure is not reported to the caller, so a later WasGdprNoticeShown can
                // still return false.
                Logger.Error(ex, "Failed to write GDPR notice information to the data container");
            }
        }
    }
}
