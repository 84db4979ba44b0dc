/*
 * Merges overlapping ExecuteAsync calls into shared runs of one asynchronous factory, and also
 * provides a delaying wrapper for ITaskQueue. Each call adds a completion source to _awaiters. A
 * TaskUnit starts the factory right away and, when the run ends, passes its outcome to every
 * registered awaiter. Replacing the active unit through the _ActiveTaskUnit setter cancels and
 * disposes the old unit, on a background task tracked in _detached if it is still running. All
 * shared state is read and written under _lockObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading;

public sealed class TaskJointExt<T> : IDisposable {
	private readonly                                                                      Func<CancellationToken, Task<T>>   _taskFactory;
	/// <summary>
	/// When true, every call starts a fresh unit and cancels the running one, so all awaiters get
	/// the newest run's outcome. When false, later calls join the unit that is already running.
	/// </summary>
	private readonly                                                                      Boolean        _jointLast;
	private readonly                                                                      Object               _lockObject = new();
	/// <summary>
	/// These are the pending callers. A finishing unit resolves and clears all of them at once.
	/// </summary>
	private readonly                                                                      HashSet<TaskCompletionSource<T>> _awaiters   = [];
	/// <summary>
	/// These are disposals of units that were still running when they were replaced. Dispose waits
	/// on them.
	/// </summary>
	private readonly                                                                      HashSet<Task>          _detached   = [ ];
	private                                                                               TaskUnit? _activeTaskUnit;
	/// <summary>
	/// Holds the last non-null unit assigned. Only this unit may deliver an outcome, so results
	/// from replaced units are dropped.
	/// </summary>
	private                                                                               TaskUnit? _lastTaskUnit;
	private volatile Boolean                                              _disposed;

	public TaskJointExt(Func<CancellationToken, Task<T>> taskFactory, Boolean jointLast) {
		this._taskFactory = taskFactory;
		this._jointLast   = jointLast;
	}

	/// <summary>
	/// The setter is the single place where units are retired. Monitor locks are re-entrant, so
	/// code that already holds _lockObject can call it.
	/// </summary>
	private TaskUnit? _ActiveTaskUnit {
		get {
			lock (this._lockObject) {
				return this._activeTaskUnit;
			}
		}

		set {
			lock (this._lockObject) {
				if (ReferenceEquals(this._activeTaskUnit, value)) {
					return;
				}

				if (this._activeTaskUnit != null) {
					if (this._activeTaskUnit.IsCompleted) {
						this._activeTaskUnit.Dispose();
					}
					else {
						// A running unit is disposed off-thread because TaskUnit.Dispose cancels
						// and then blocks until the run ends. This path also covers a unit
						// clearing itself from HandleTaskCompleted, since its event is set only
						// after that handler returns.
						var disposeTaskUnit = this._activeTaskUnit;
						Task? task = null;
						task = Task.Run(() => {
							disposeTaskUnit.Dispose();
							lock (this._lockObject) {
								this._detached.Remove(task!);
							}
						});
						this._detached.Add(task);
					}
				}

				this._activeTaskUnit = value;

				// Assigning null leaves _lastTaskUnit unchanged, so a retired unit can still
				// deliver its outcome to any awaiters that remain.
				if (this._activeTaskUnit != null) {
					this._lastTaskUnit = this._activeTaskUnit;
				}
			}
		}
	}

	/// <summary>
	/// Only the first call does work. It retires the active unit, then waits outside the lock for
	/// the detached disposals, which can block until the factory observes cancellation.
	/// </summary>
	public void Dispose() {
		Task[]? detachedTasks = null;
		lock (this._lockObject) {
			if (!this._disposed) {
				this._disposed      = true;
				this._ActiveTaskUnit = null;

				detachedTasks = this._detached.ToArray();
			}
		}
		if (detachedTasks != null) {
			Task.WaitAll(detachedTasks);
		}
	}

	/// <summary>
	/// Follows the same steps as Dispose, but awaits the detached disposals instead of blocking on
	/// them.
	/// </summary>
	public async ValueTask DisposeAsync() {
		Task[]? detachedTasks = null;
		lock (this._lockObject) {
			if (!this._disposed) {
				this._disposed      = true;
				this._ActiveTaskUnit = null;

				detachedTasks = this._detached.ToArray();
			}
		}
		if (detachedTasks != null) {
			await Task.WhenAll(detachedTasks).ConfigureAwait(false);
		}
	}
	public async Task<T> ExecuteAsync(CancellationToken cancellationToken = default) {
		var completionSource = new TaskCompletionSource<T>();
		lock (this._lockObject) {
			this._ThrowIfDisposed();
			this._awaiters.Add(completionSource);
			// Example: with jointLast false, three overlapping calls share one unit and one
			// factory run. With jointLast true, each call replaces the unit and cancels the
			// earlier run.
			if (this._ActiveTaskUnit == null || this._jointLast) {
				this._ActiveTaskUnit = new TaskUnit(this);
			}
		}
		// A cancelled caller leaves _awaiters. If it was the last one, the unit is retired, which
		// cancels the work. The source is cancelled on the thread pool so its continuations do not
		// run inside the callback.
		var registration = cancellationToken.Register(() => {
			lock (this._lockObject) {
				this._awaiters.Remove(completionSource);
				if (this._awaiters.Count == 0) {
					this._ActiveTaskUnit = null;
				}
			}
			Task.Run(() => completionSource.TrySetCanceled());
		});
		try {
			return await completionSource.Task.ConfigureAwait(false);
		} finally {
			registration.Dispose();
		}
	}

	private void _ThrowIfDisposed() {
		if (this._disposed) throw new ObjectDisposedException("TaskQueueActionGateway");
	}

	[Conditional("DEBUG")]
	private void EnsureNotInLock() {
		lock (this._lockObject) {
		}
	}

	/// <summary>
	/// Represents one run of the factory with its own cancellation source. The run starts in the
	/// constructor.
	/// </summary>
	private class TaskUnit : IDisposable {
		private Boolean _disposed;
		private readonly CancellationTokenSource _cancellationTokenSource;
		private readonly ManualResetEventSlim _runTaskCompleted;
		public TaskUnit(TaskJointExt<T> owner) {
			this._cancellationTokenSource = new CancellationTokenSource();
			this._runTaskCompleted        = new ManualResetEventSlim();
			Task.Run(async () => {
				try {
					var runTask = owner._taskFactory(this._cancellationTokenSource.Token).ConfigureAwait(false);
					var result = await runTask;
					HandleTaskCompleted(awaiter => {
						awaiter.TrySetResult(result);
					});
				} catch (OperationCanceledException) {
					HandleTaskCompleted(awaiter => {
						awaiter.TrySetCanceled();
					});
				} catch (Exception e) {
					HandleTaskCompleted(awaiter => {
						awaiter.TrySetException(e);
					});
				} finally {
					this._runTaskCompleted.Set();
				}
			});

			// Ignores the outcome unless this is still the latest unit. Otherwise it snapshots and
			// clears the awaiters, retires itself, and completes them on the thread pool so their
			// continuations run outside the lock.
			void HandleTaskCompleted(Action<TaskCompletionSource<T>> action) {
				lock (owner._lockObject) {
					if (!ReferenceEquals(owner._lastTaskUnit, this)) {
						return;
					}
					var awaiters = owner._awaiters.ToArray();
					Task.Run(() => {
						foreach (var awaiter in awaiters) {
							action(awaiter);
						}
					});
					owner._awaiters.Clear();
					owner._ActiveTaskUnit = null;
				}
			}
		}

		public Boolean IsCompleted =>this._runTaskCompleted.IsSet;

		/// <summary>
		/// Cancels the run and waits for it to finish before freeing the token source and event, so
		/// the running task never uses them after disposal.
		/// </summary>
		public void Dispose() {
			if (!this._disposed) {
				this._disposed = true;
				this._cancellationTokenSource.Cancel();
				this._runTaskCompleted.Wait();
				this._cancellationTokenSource.Dispose();
				this._runTaskCompleted.Dispose();
			}
		}
	}
}

public static class TaskQueueDelayedTaskExtensions {
	/// <summary>
	/// TaskQueue에 지연 실행 기능을 추가하는 래퍼를 생성합니다.
	/// </summary>
	/// <param name="taskQueue">원본 TaskQueue 인스턴스</param>
	/// <param name="taskExecutionDelay">Task 실행 전 대기 시간</param>
	/// <returns>지연 실행 기능이 적용된 ITaskQueue</returns>
	public static ITaskQueue CreateDelayed(this ITaskQueue taskQueue, TimeSpan taskExecutionDelay) {
		return new _TaskQueueDelayedTaskDecorator(taskQueue, taskExecutionDelay);
	}

	private sealed class _TaskQueueDelayedTaskDecorator : ITaskQueue {
		private	readonly ITaskQueue _taskQueue;
		private	readonly TimeSpan _taskExecutionDelay;
		
		public _TaskQueueDelayedTaskDecorator(ITaskQueue taskQueue, TimeSpan taskExecutionDelay) {
			Check.NotNull(taskQueue, nameof(taskQueue));
			
			this._taskQueue          = taskQueue;
			this._taskExecutionDelay = taskExecutionDelay;
		}

		/// <summary>
		/// The delay comes before enqueuing. If the token is cancelled during the delay, an
		/// exception is thrown and the task is never enqueued. The same token is then passed to the
		/// wrapped queue.
		/// </summary>
		public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken) {
			await Task.Delay(this._taskExecutionDelay ,cancellationToken).ConfigureAwait(false);
			return await this._taskQueue.Enqueue(taskFunc, cancellationToken).ConfigureAwait(false);
		}
	}
}
