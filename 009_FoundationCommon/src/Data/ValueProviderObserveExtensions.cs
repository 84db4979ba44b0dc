using System;

namespace Foundation.Common.Data
{
	public static class ValueProviderObserveExtensions
	{
		/// <summary>
		/// Subscribes <paramref name="handler"/> to the changes of the provider if it tells of them;
		/// disposing <paramref name="subscription"/> unsubscribes.
		/// </summary>
		public static bool TryObserveValueChanged<T>(this IValueProvider<T> provider, EventHandler<ValueEventArgs<T>> handler, out IDisposable subscription)
		{
			subscription = null;
			if (provider is not IValueChangedProvider<T> changedProvider)
				return false;

			changedProvider.ValueChanged += handler;
			subscription = new Unsubscriber(() => changedProvider.ValueChanged -= handler);
			return true;
		}

		private sealed class Unsubscriber : IDisposable
		{
			private Action _unsubscribe;

			public Unsubscriber(Action unsubscribe) => _unsubscribe = unsubscribe;

			public void Dispose() => System.Threading.Interlocked.Exchange(ref _unsubscribe, null)?.Invoke();
		}
	}
}
