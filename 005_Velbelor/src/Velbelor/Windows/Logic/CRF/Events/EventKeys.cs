/*
 * Holds the fixed event-name strings used as CRF event keys. They cover session start, install and
 * connect clicks, a failed connect, and bands of average ping delay and ping loss measured before
 * and after connecting.
 */
namespace Velbelor.Windows.Logic.CRF.Events
{
	public static class EventKeys
	{
		public static string NewSession { get; } = "Session New";

		public static string ClickOnInstallApp { get; } = "Click on Install app";

		public static string ClickOnConnect { get; } = "Click on Connect";

		public static string FailedAttemptToConnect { get; } = "Failed attempt to connect (Same as app crash)";

		/// <summary>
		/// The delay keys form four bands per phase, each named by its upper bound: under 150 ms,
		/// 150–300, 300–450, and Above for over 450. For example, an average of 200 ms corresponds
		/// to the 300 key.
		/// </summary>
		public static string AfterConnectAvgPingDelay150 { get; } = "After connect - Avg ping (Days) delay < 150 ms";

		public static string AfterConnectAvgPingDelay300 { get; } = "After connect - Avg ping (Days) delay > 150 ms < 300 ms";

		public static string AfterConnectAvgPingDelay450 { get; } = "After connect - Avg ping (Days) delay > 300 ms < 450 ms";

		public static string AfterConnectAvgPingDelayAbove { get; } = "After connect - Avg ping (Days) delay > 450";

		/// <summary>
		/// Ping loss is split into just two bands, below and above 25%.
		/// </summary>
		public static string AfterConnectPingLoss25 { get; } = "After connect - Loss ping (Days) delay < 25%";

		public static string AfterConnectPingLossAbove { get; } = "After connect - Loss ping (Days) delay > 25%";

		/// <summary>
		/// The before-connect keys repeat the after-connect thresholds exactly and differ only in
		/// the phase prefix.
		/// </summary>
		public static string BeforeConnectAvgPingDelay150 { get; } = "Before connect - Avg ping (Days) delay < 150 ms";

		public static string BeforeConnectAvgPingDelay300 { get; } = "Before connect - Avg ping (Days) delay > 150 ms < 300 ms";

		public static string BeforeConnectAvgPingDelay450 { get; } = "Before connect - Avg ping (Days) delay > 300 ms < 450 ms";

		public static string BeforeConnectAvgPingDelayAbove { get; } = "Before connect - Avg ping (Days) delay > 450";

		public static string BeforeConnectPingLoss25 { get; } = "Before connect - Loss ping (Days) delay < 25%";

		public static string BeforeConnectPingLossAbove { get; } = "Before connect - Loss ping (Days) delay > 25%";
	}
}
