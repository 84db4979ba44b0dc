/*
 * Defines a single string constant naming an event source.
 */
namespace Foundation.Vpn.Reporting.Events {
	public static class EventsSource {
		public const string Vpn = "vpn";
	}
}
