/*
 * Works out whether a privacy-policy update popup applies after an app update, and records when
 * that popup was shown. The constructor starts a background load of the subscription configuration
 * into a task completion source, and QueryPrivacyPolicyUpdateInfo awaits that source only when no
 * quirk override is present. SetPrivacyPolicyPopupShown stores the current UTC time under the key
 * that QueryPrivacyPolicyUpdateInfo reads back as the last popup time. A query does real work only
 * on the first run after an update, and any failure ends in the default result.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velbelor.Windows.Services.FirstRun;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Diagnostics;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using NLog;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
	internal sealed partial class PrivacyPolicyUpdateService : Velbelor.Windows.Services.PrivacyPolicyUpdate.IPrivacyPolicyUpdateService
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Completed once by LoadSubscriptionConfiguration, with either the configuration or an
		/// exception, so every query awaits the same single load.
		/// </summary>
		private readonly TaskCompletionSource<SubscriptionConfiguration> _subscriptionConfigurationSource;

		private readonly IDataContainer _dataContainer;

		private readonly IFirstRunService _firstRunService;

		private readonly Velbelor.Windows.Services.Subscription.JLAOCMGDLGFONELLBGGNPIJPKLBFGLNHILLJ _subscriptionService;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PrivacyPolicyUpdateService(
			IDataContainer dataContainer,
			IFirstRunService firstRunService,
			Velbelor.Windows.Services.Subscription.JLAOCMGDLGFONELLBGGNPIJPKLBFGLNHILLJ subscriptionService)
		{
			_subscriptionConfigurationSource = new TaskCompletionSource<SubscriptionConfiguration>();
			// Each dependency passes through the same helper, with a different looked-up string,
			// before it is stored.
			_dataContainer = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<IDataContainer>(dataContainer, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(4442));
			_firstRunService = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<IFirstRunService>(firstRunService, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7268));
			_subscriptionService = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<Velbelor.Windows.Services.Subscription.JLAOCMGDLGFONELLBGGNPIJPKLBFGLNHILLJ>(subscriptionService, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6392));

			// The constructor does not wait for this load. Its outcome reaches queries only
			// through the completion source, because LoadSubscriptionConfiguration catches its own
			// exceptions.
			Task.Run(new Func<Task>(LoadSubscriptionConfiguration));
		}

		private IDataContainer DataContainer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _dataContainer; }
		}

		private IFirstRunService FirstRunService
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _firstRunService; }
		}

		private Velbelor.Windows.Services.Subscription.JLAOCMGDLGFONELLBGGNPIJPKLBFGLNHILLJ SubscriptionService
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _subscriptionService; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetPrivacyPolicyPopupShown()
		{
			try
			{
				// A false result from TryWrite and a thrown exception are both logged with the
				// same message, so the caller never sees a failure.
				if (!DataContainer.TryWrite(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7302), (object)DateTimeOffset.UtcNow))
					Logger.Error(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7372));
			}
			catch (Exception ex)
			{
				Logger.Error(ex, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7372));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<Velbelor.Windows.Services.PrivacyPolicyUpdate.PrivacyPolicyUpdateInfo> QueryPrivacyPolicyUpdateInfo()
		{
			// On any other run, the method returns Default without reading storage or waiting for
			// the configuration.
			if (!FirstRunService.FirstRunAfterUpdate)
				return Velbelor.Windows.Services.PrivacyPolicyUpdate.PrivacyPolicyUpdateInfo.Default;

			try
			{
				DateTimeOffset lastPopupTimestamp;
				// A missing value becomes MinValue, which stands for the popup never having been
				// shown.
				if (!DataContainer.TryRead(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7302), out lastPopupTimestamp))
					lastPopupTimestamp = DateTimeOffset.MinValue;

				PrivacyPolicySubscription subscription;
				{
					// A quirk override for this key takes precedence and skips waiting for the
					// subscription configuration entirely.
					var quirk = ((QuirkContainer)Quirks.Instance).Get<PrivacyPolicySubscription>(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12094));
					if (quirk.Value != null)
						subscription = quirk.Value;
					else
					{
						// Moves the rest of the method onto the thread pool, so the await below
						// does not resume on the caller's context.
						await ContextEx.SwitchToThreadPool(false);
						// If the background load failed, this await rethrows that exception into
						// the catch below.
						var featureHint = (await _subscriptionConfigurationSource.Task).FeatureHint;
						// Looks up the experiment by the same key as the quirk. A null feature
						// hint or a null experiment list also yields null.
						var experiment = featureHint?.Experiments?.FirstOrDefault(e => e.Key == OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12094));
						if (experiment == null)
						{
							Logger.Info((IFormatProvider)CultureInfo.InvariantCulture, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12140), OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12094));
							// Both dates are MinValue here, but the stored popup time is still
							// passed through.
							return new Velbelor.Windows.Services.PrivacyPolicyUpdate.PrivacyPolicyUpdateInfo(DateTimeOffset.MinValue, DateTimeOffset.MinValue, lastPopupTimestamp);
						}
						// The experiment value is expected to be JSON for a
						// PrivacyPolicySubscription, and a parse failure falls into the catch.
						subscription = ObjectFormatter.FromJson<PrivacyPolicySubscription>(experiment.Value);
					}
				}

				// Both subscription fields are treated as Unix-second timestamps and converted to
				// dates.
				var enablePopupDate = Chrono.FromUnixTimeSeconds(subscription.EnablePopupTimestamp);
				var effectiveDate = Chrono.FromUnixTimeSeconds(subscription.PolicyEffectiveTimestamp);
				return new Velbelor.Windows.Services.PrivacyPolicyUpdate.PrivacyPolicyUpdateInfo(enablePopupDate, effectiveDate, lastPopupTimestamp);
			}
			catch (Exception ex)
			{
				// Any failure, including a parse error or a faulted configuration load, is logged
				// and reported, and Default is returned instead of the exception.
				Logger.Error(ex, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12220));
				ExceptionPolicy.ReportException(ex);
				return Velbelor.Windows.Services.PrivacyPolicyUpdate.PrivacyPolicyUpdateInfo.Default;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task LoadSubscriptionConfiguration()
		{
			try
			{
				await ContextEx.SwitchToThreadPool(false);
				// The configuration is refreshed before the property is read, so the completion
				// source receives the updated value.
				await SubscriptionService.UpdateSubscriptionConfiguration();
				_subscriptionConfigurationSource.SetResult(SubscriptionService.SubscriptionConfiguration);
			}
			catch (Exception ex)
			{
				// Faulting the source makes every waiting or later query throw into its own catch
				// and return Default.
				Foundation.Common.Threading.TaskExtensions.SafeSetException(_subscriptionConfigurationSource, ex);
			}
		}
	}
}
