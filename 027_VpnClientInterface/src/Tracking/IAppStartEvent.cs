/*
 * Tracking event tagged "app_start" that carries a single Reason string, whose property attribute
 * is "m_reason".
 */
using Foundation.Common.Data.Declarative;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Vpn.Client.Interface.Tracking
{
	[EventMetadata("app_start")]
	public interface IAppStartEvent : IMetaEvent<IAppStartEvent>
	{
		[PropertyMetadata("m_reason")]
		string Reason { get; set; }
	}
}
