/*
 * Supplies the dates that decide the privacy policy update popup and records when that popup was
 * shown. The constructor starts a background refresh of the subscription configuration, which
 * completes a task source with the configuration or the error. QueryPrivacyPolicyUpdateInfo
 * returns Default unless this is the first run after an update. Otherwise it reads the last-shown
 * time and takes popup data from a Quirks override if one exists, or else from the configuration
 * experiment with the matching key, parsed from JSON. Any failure also yields Default.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Diagnostics;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using NLog;
using Velbelor.Windows.Services.FirstRun;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
    internal sealed class PrivacyPolicyUpdateService : IPrivacyPolicyUpdateService
    {
        /// <summary>
        /// Data container key under which the time of the last popup display is stored.
        /// </summary>
        private const string PrivacyPolicyLastShownKey = "PrivacyPolicyUpdatePopupLastShown";
        private const string PrivacyPolicyUpdateExperimentKey = "privacy_policy_update";
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Completed once by InvalidateSubscriptionConfiguration; queries that need it wait until
        /// the refresh ends, and a refresh error is rethrown to them.
        /// </summary>
        private readonly TaskCompletionSource<SubscriptionConfiguration> _configurationTcs =
            new TaskCompletionSource<SubscriptionConfiguration>();

        public PrivacyPolicyUpdateService(
            [NotNull] IDataContainer dataContainer,
            [NotNull] IFirstRunService firstRunService,
            [NotNull] ISubscriptionServiceInternal subscriptionService)
        {
            DataContainer = Check.NotNull(dataContainer, nameof(dataContainer));
            FirstRunService = Check.NotNull(firstRunService, nameof(firstRunService));
            SubscriptionService = Check.NotNull(subscriptionService, nameof(subscriptionService));

            // Force configuration update asynchronously.
            Task.Run(InvalidateSubscriptionConfiguration);
        }

        private IDataContainer DataContainer { get; }
        private IFirstRunService FirstRunService { get; }
        private ISubscriptionServiceInternal SubscriptionService { get; }

        public void SetPrivacyPolicyPopupShown()
        {
            try
            {
                // Stores the current UTC time; a failed write is logged and otherwise ignored.
                var result = DataContainer.TryWrite(PrivacyPolicyLastShownKey, DateTimeOffset.UtcNow);
                if (!result)
                    Logger.Error("Failed to update last disconnected upsell notification date.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to update last disconnected upsell notification date.");
            }
        }

        public async Task<PrivacyPolicyUpdateInfo> QueryPrivacyPolicyUpdateInfo()
        {
            if (!FirstRunService.FirstRunAfterUpdate)
                return PrivacyPolicyUpdateInfo.Default;

            try
            {
                DateTimeOffset lastShown;
                // With no stored value, MinValue stands for never shown.
                if (!DataContainer.TryRead(PrivacyPolicyLastShownKey, out lastShown))
                    lastShown = DateTimeOffset.MinValue;

                PrivacyPolicyUpdateInfoRaw raw;
                // A non-null override value is used directly and the configuration is never
                // awaited.
                var provider = Quirks.Instance.Get<PrivacyPolicyUpdateInfoRaw>(PrivacyPolicyUpdateExperimentKey);
                if (provider.Value != null)
                {
                    raw = provider.Value;
                }
                else
                {
                    // Moves off the caller's context before waiting for the background
                    // configuration refresh.
                    await ContextEx.SwitchToThreadPool(false);
                    var subscriptionConfiguration = await _configurationTcs.Task;
                    // FeatureHint and Experiments may each be null, which gives a null experiment;
                    // with duplicate keys the first one wins.
                    var experiment = subscriptionConfiguration.FeatureHint?.Experiments?.FirstOrDefault(x => x.Key == PrivacyPolicyUpdateExperimentKey);
                    if (experiment == null)
                    {
                        Logger.Info(
                            CultureInfo.InvariantCulture,
                            "There is no experiment with key '{0}'.",
                            PrivacyPolicyUpdateExperimentKey);

                        // Value is not really important: real values must have EnablePopupAt
                        // in past. So popup won't be shown, unless there is experiment for
                        // privacy policy.
                        return new PrivacyPolicyUpdateInfo(
                            DateTimeOffset.MinValue,
                            DateTimeOffset.MinValue,
                            lastShown);
                    }

                    // The experiment value is JSON holding the two timestamps read below.
                    raw = ObjectFormatter.FromJson<PrivacyPolicyUpdateInfoRaw>(experiment.Value);
                }

                // Both timestamps are Unix seconds; for example 0 becomes the start of the Unix
                // epoch, 1970-01-01 UTC.
                var enablePopupAt = Chrono.FromUnixTimeSeconds(raw.EnablePopupTimestamp);
                var policyEffectiveAt = Chrono.FromUnixTimeSeconds(raw.PolicyEffectiveTimestamp);
                return new PrivacyPolicyUpdateInfo(enablePopupAt, policyEffectiveAt, lastShown);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to acquire privacy policy update information.");
                ExceptionPolicy.ReportException(ex);
                // Also covers a failed configuration refresh rethrown from the awaited task and
                // invalid JSON in the experiment value.
                return PrivacyPolicyUpdateInfo.Default;
            }
        }

        private async Task InvalidateSubscriptionConfiguration()
        {
            try
            {
                await ContextEx.SwitchToThreadPool(false);

                await SubscriptionService.UpdateSubscriptionConfiguration();
                // The configuration is read from the service only after the update has finished.
                _configurationTcs.SetResult(SubscriptionService.SubscriptionConfiguration);
            }
            catch (Exception ex)
            {
                // TrySetException does not throw when the source is already completed.
                _configurationTcs.TrySetException(ex);
            }
        }
    }
}
