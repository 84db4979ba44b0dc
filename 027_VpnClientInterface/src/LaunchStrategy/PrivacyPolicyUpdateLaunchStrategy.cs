/*
 * A launch step that asks a service for privacy policy dates. It shows the update view when now
 * lies strictly between the enable and effective dates and the view was last shown before the
 * enable date. Otherwise, or when anything throws, control passes to the next strategy.
 */
using System;
using Foundation.Annotations;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using NLog;

namespace Velbelor.Windows.Interface.LaunchStrategy
{
    internal sealed class PrivacyPolicyUpdateLaunchStrategy : IApplicationLaunchStrategy
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public PrivacyPolicyUpdateLaunchStrategy(
            [NotNull] IApplicationLaunchStrategy nextStrategy,
            [NotNull] INavigationService navigationService,
            [NotNull] IPrivacyPolicyUpdateService privacyPolicyUpdateService)
        {
            NextStrategy = Check.NotNull(nextStrategy, nameof(nextStrategy));
            NavigationService = Check.NotNull(navigationService, nameof(navigationService));
            PrivacyPolicyUpdateService = Check.NotNull(privacyPolicyUpdateService, nameof(privacyPolicyUpdateService));
        }

        private IApplicationLaunchStrategy NextStrategy { get; }

        private INavigationService NavigationService { get; }

        private IPrivacyPolicyUpdateService PrivacyPolicyUpdateService { get; }

        /// <summary>
        /// Because this is async void, the caller cannot await it, so failures are caught and
        /// logged here and the chain still continues.
        /// </summary>
        public async void Execute()
        {
            try
            {
                var info = await PrivacyPolicyUpdateService.QueryPrivacyPolicyUpdateInfo();
                var now = DateTimeOffset.UtcNow;
                // For example, with enable on day 1, effective on day 30, now on day 10 and last
                // shown on day 0, the dialog shows. A last shown date of day 2, or now on day 31,
                // skips it.
                var showDialog = now > info.EnableDate && now < info.EffectiveDate &&
                                 info.LastShownDate < info.EnableDate;

                if (showDialog)
                {
                    NavigationService.Navigate("MainRegion", "PrivacyPolicyUpdateView");
                    return;
                }

                NextStrategy.Execute();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to execute privacy policy update launch strategy.");
                NextStrategy.Execute();
            }
        }
    }
}
