using System;
using System.Collections.Generic;
using System.Threading;
using Foundation.Common.Extensions;

namespace Foundation.Common.Threading
{
	/// <summary>
	/// Hands out independent token sources that one Cancel call can cancel together; each source
	/// stays tracked until its disposable is disposed.
	/// </summary>
	public sealed class CancelAllTokensAllocator
	{
		private readonly object gate = new object();

		private readonly HashSet<CancellationTokenSource> cts = new HashSet<CancellationTokenSource>();

		/// <summary>
		/// Allocates a cancellation source and returns a <see cref="CancellationToken" />.
		/// The allocated <see cref="CancellationToken" /> will be cancelled when <see cref="Cancel" /> is called.
		/// The returned <see cref="IDisposable" /> must be disposed of hence the cancellation token is no
		/// longer needed.
		/// </summary>
		/// <param name="token">The associated cancellation token.</param>
		public IDisposable AllocateCancellationToken(out CancellationToken token)
		{
			var cancellationTokenSource = new CancellationTokenSource();

			token = cancellationTokenSource.Token;

			// The set is shared with Cancel and the disposers, so every access goes under the same
			// lock.
			lock (gate)
				cts.Add(cancellationTokenSource);

			return Disposable.Create(() =>
			{
				// Disposing and removing under the lock keeps Cancel from reaching a source that
				// has already been disposed.
				lock (gate)
				{
					cancellationTokenSource.Dispose();
					cts.Remove(cancellationTokenSource);
				}
			});
		}

		/// <summary>
		/// Allocates a cancellation source with <see cref="CancellationTokenSource(TimeSpan)" />
		/// and returns a <see cref="CancellationToken" />.
		/// The allocated <see cref="CancellationToken" /> will be cancelled when <see cref="Cancel" /> is called
		/// or/and on specified timeout.
		/// The returned <see cref="IDisposable" /> must be disposed of hence the cancellation token is no
		/// longer needed.
		/// </summary>
		/// <param name="timeout">The timeout period.</param>
		/// <param name="token">The associated cancellation token.</param>
		public IDisposable AllocateCancellationTokenWithTimeout(TimeSpan timeout, out CancellationToken token)
		{
			// The timeout starts counting at construction, before the source is registered.
			var cancellationTokenSource = new CancellationTokenSource(timeout);

			token = cancellationTokenSource.Token;

			lock (gate)
				cts.Add(cancellationTokenSource);

			return Disposable.Create(() =>
			{
				lock (gate)
				{
					cancellationTokenSource.Dispose();
					cts.Remove(cancellationTokenSource);
				}
			});
		}

		/// <summary>
		/// Cancel all allocated cancellation tokens.
		/// </summary>
		public void Cancel()
		{
			// Iterates over a snapshot of the set, so the loop does not enumerate the live set
			// while cancelling.
			lock (gate)
				foreach (var cancellationTokenSource in cts.ToReadOnlyList())
					cancellationTokenSource.Cancel();
		}
	}
}
