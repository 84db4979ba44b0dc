/*
 * Persists and reads a single flag recording whether the GDPR notice has been shown. Both
 * operations go through a sub-container opened once in the constructor. Storage errors are logged
 * and never thrown, so callers always get an answer.
 */
using Foundation.Common.Data;
using NLog;
using System;

namespace Velbelor.Windows.Services.DynamicSpace
{
    internal sealed class GdprService : IGdprService
    {
        private static readonly ILogger _logger;
        private readonly IDataContainer _dataContainer;

        public GdprService(IDataContainer dataContainer)
        {
            // Both methods depend on this opened container, so the read and the write use the same
            // store.
            _dataContainer = dataContainer.Open("5v0");
        }

        #region Properties

        private IDataContainer DataContainer { get { return _dataContainer; } }

        #endregion

        #region IGdprService Members

        public bool WasGdprNoticeShown()
        {
            try
            {
                bool wasGdprNoticeShown;
                // Returns true only when the key exists and holds true. A missing key or a failed
                // read counts as not shown.
                return DataContainer.TryRead("GdprNoticeShown", out wasGdprNoticeShown) && wasGdprNoticeShown;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error reading data from data container");
                // A read error is treated as not shown, so the notice is offered again instead of
                // being skipped.
                return false;
            }
        }

        public void SetGdprNoticeShown()
        {
            try
            {
                // A failed write is only logged. The flag then stays unset, so the notice can be
                // shown again on a later check.
                DataContainer.Write("GdprNoticeShown", true);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error writing data to data container");
            }
        }

        #endregion

        static GdprService()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }
    }
}
