/*
 * Startup navigation step that shows a privacy policy update view. It does so when the update
 * service reports an update inside its display window that has not been shown since it was
 * enabled. Otherwise it hands control to the next wrapped strategy. A failure is logged and also
 * falls through to the next strategy, so the startup chain continues.
 */
using System;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Runtime;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using NLog;

namespace Velbelor.Windows.Interface.StartupNavigation
{
    internal sealed class PrivacyPolicyUpdateNavigationStrategy : IStartupNavigationStrategy
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly IStartupNavigationStrategy nextStrategy;
        private readonly INavigationService navigationService;
        private readonly IPrivacyPolicyUpdateService privacyPolicyUpdateService;

        public PrivacyPolicyUpdateNavigationStrategy(IStartupNavigationStrategy nextStrategy, INavigationService navigationService, IPrivacyPolicyUpdateService privacyPolicyUpdateService)
        {
            this.nextStrategy = nextStrategy.ValidateNotNull(ProtectedStrings.Get(11374));
            this.navigationService = navigationService.ValidateNotNull("navigationService");
            this.privacyPolicyUpdateService = privacyPolicyUpdateService.ValidateNotNull(ProtectedStrings.Get(8238));
        }

        private IStartupNavigationStrategy NextStrategy => nextStrategy;

        private INavigationService NavigationService => navigationService;

        private IPrivacyPolicyUpdateService PrivacyPolicyUpdateService => privacyPolicyUpdateService;

        /// <summary>
        /// Because the method is async void, Execute returns to its caller at the first await, and
        /// the navigation or the next strategy runs once the query completes.
        /// </summary>
        public async void Execute()
        {
            try
            {                
                PrivacyPolicyUpdateInfo info = await PrivacyPolicyUpdateService.QueryPrivacyPolicyUpdateInfo();
                // All three conditions must hold: the current time lies strictly between the
                // enable and effective dates, and the update was last shown before it was enabled.
                // Example: an update enabled yesterday, effective next week and last shown a month
                // ago is shown; one last shown after enabling is skipped.
                if (DateTimeOffset.UtcNow > info.EnableDate 
                    && DateTimeOffset.UtcNow < info.EffectiveDate                    
                    && info.LastShownDate < info.EnableDate)
                {
                    NavigationService.Navigate("ContentRegion", ProtectedStrings.Get(22590), null);
                }
                else
                {
                    NextStrategy.Execute();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query or the navigation is logged here, and then the next
                // strategy runs.
                Logger.Error(ex, ProtectedStrings.Get(22640));
                NextStrategy.Execute();
            }
        }
    }
}
