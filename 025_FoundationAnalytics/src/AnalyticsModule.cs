using Foundation.Analytics.ConnectionAnalytics;
using Foundation.Analytics.Filters;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Filter;
using Foundation.Analytics.Identification;
using Foundation.Annotations;
using Foundation.Common.Web;
using Foundation.Composition;

namespace Foundation.Analytics
{
	/// <summary>
	/// Registers the Google Analytics measurement client: hit factory, identification factory,
	/// property trackers with their appenders and filters; with the tracking ability, also the
	/// tracker of VPN connection starts and ends.
	/// </summary>
	public sealed class AnalyticsModule : ICompositionModule
	{
		private readonly bool mEnableTrackingAbility;

		public AnalyticsModule(bool enableTrackingAbility)
		{
			mEnableTrackingAbility = enableTrackingAbility;
		}

		public void Register(ICompositionRegistrar registrar)
		{
			Check.NotNull(registrar, nameof(registrar));

			registrar.RegisterSingleton<IAnalyticsHitFactory, AnalyticsHitFactory>();
			registrar.RegisterSingleton<IAnalyticsIdentificationFactory, AnalyticsIdentificationFactory>();
			registrar.RegisterSingleton<IHttpChannelMessageHandlerFactory, HttpChannelMessageHandlerFactory>();
			registrar.RegisterSingleton<IHttpChannelFactory, HttpChannelFactory>();
			registrar.RegisterSingleton<IPropertyTrackerFactory, PropertyTrackerFactory>();

			// Every hit carries the protocol version; the product adds its own appenders to the
			// same collection.
			registrar.AppendToSingletonCollection<IAnalyticsParametersAppender, ProtocolVersionAppender>();

			// The first filter that decides wins: analytics switched off, then the daily cap.
			registrar.AppendToSingletonCollection<IAnalyticsHitFilter, UserOptOutFilter>();
			registrar.AppendToSingletonCollection<IAnalyticsHitFilter, EventsCapHitFilter>();

			registrar.RegisterSingleton<IConnectionAnalyticsParameters, EmptyConnectionAnalyticsParameters>();
			if (mEnableTrackingAbility)
			{
				registrar.AppendToSingletonCollection<IModuleScopeService, ConnectionAnalyticsTracker>();
			}
		}
	}
}
