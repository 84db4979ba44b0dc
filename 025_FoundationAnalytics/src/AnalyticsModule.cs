using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.Identification;
using Foundation.Annotations;
using Foundation.Common.Web;
using Foundation.Composition;

namespace Foundation.Analytics
{
	/// <summary>
	/// Registers the Google Analytics measurement client: hit factory, identification factory,
	/// property trackers with their appenders and filters.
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
		}
	}
}
