using Foundation.Common.Data;
using NLog;

namespace Foundation.Vpn
{
	/// <summary>
	/// Writing through a value provider, which only a valuable allows.
	/// </summary>
	internal static class ValueProviderExtensions
	{
		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The provider itself when it is a valuable; otherwise a valuable of its own holding the
		/// default, so writes still have a place.
		/// </summary>
		public static IValuable<T> GetValuableOrDefault<T>(this IValueProvider<T> provider, T defaultValue, string key)
		{
			if (provider is IValuable<T> valuable)
				return valuable;

			_log.Warn("The value {0} cannot be written; a local value stands for it.", key);
			return Valuable.Create(defaultValue);
		}

		public static bool TrySetValue<T>(this IValueProvider<T> provider, T value)
		{
			if (!(provider is IValuable<T> valuable))
				return false;

			valuable.Value = value;
			return true;
		}
	}
}
