/*
 * Raises events that carry a single value wrapped in ValueEventArgs, for both the generic
 * EventHandler and ValueEventHandler delegate types. Emit passes the value to every subscriber in
 * one call and does nothing when there are none. SafeEmit invokes each subscriber on its own, so
 * an exception from one is logged as a warning and the remaining subscribers still run.
 */
using System;
using System.Reflection;
using Foundation.Annotations;
using NLog;
using Foundation.Common.Reflection;

namespace Foundation.Common
{
	[PublicAPI]
	public static partial class SystemExtensions
	{
		private static readonly ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

		public static void Emit<T>(this EventHandler<ValueEventArgs<T>> handler, object sender, T value)
		{
			// An exception from any subscriber propagates to the caller and skips subscribers
			// later in the list.
			handler?.Invoke(sender, new ValueEventArgs<T>(value));
		}

		public static void Emit<T>(this ValueEventHandler<T> handler, object sender, T value)
		{
			handler?.Invoke(sender, new ValueEventArgs<T>(value));
		}

		public static void SafeEmit<TData>(this EventHandler<ValueEventArgs<TData>> handler, object sender,
			TData data)
		{
			if (handler == null)
			{
				return;
			}

			// One argument object is built and shared by every subscriber.
			var e = new ValueEventArgs<TData>(data);
			// Walking the invocation list one delegate at a time is what lets each call sit in its
			// own try block.
			foreach (EventHandler<ValueEventArgs<TData>> subscriber in handler.GetInvocationList())
			{
				try
				{
					subscriber(sender, e);
				}
				catch (Exception ex)
				{

					// Building the value text costs a ToString call, so it is done only when
					// warnings will be written.
					if (Logger.IsWarnEnabled())
					{
						// Newlines are stripped so the logged value stays on one line; a null
						// value is shown as [NULL].
						var stringValue = data != null ? data.ToString().Replace(Environment.NewLine, string.Empty) : "[NULL]";
						Logger.Warn(ex.GetBaseException(), System.Globalization.CultureInfo.InvariantCulture, "Failed to emit {0} with [{1}] to subscriber {2}!", TypeTraits.GetPrettyTypeName<TData>(), sender, stringValue);
					}
				}
			}
		}

		public static void SafeEmit<TData>(this ValueEventHandler<TData> handler, object sender,
			TData data)
		{
			if (handler == null)
			{
				return;
			}

			var e = new ValueEventArgs<TData>(data);
			foreach (ValueEventHandler<TData> subscriber in handler.GetInvocationList())
			{
				try
				{
					subscriber(sender, e);
				}
				catch (Exception ex)
				{
					if (Logger.IsWarnEnabled())
					{
						var stringValue = data != null ? data.ToString().Replace(Environment.NewLine, string.Empty) : "[NULL]";
						Logger.Warn(ex.GetBaseException(), System.Globalization.CultureInfo.InvariantCulture, "Failed to emit {0} with [{1}] to subscriber {2}!", TypeTraits.GetPrettyTypeName<TData>(), sender, stringValue);
					}
				}
			}

		}
	}
}
