/*
 * Turns the event-driven asynchronous WMI search into an async stream. Get starts the search with
 * an observer, whose ObjectReady events queue each object and release a semaphore. The consumer
 * loop drains the queue and waits on the semaphore whenever it is empty. Completion, a failed
 * start or cancellation unhooks the handlers, completes the queue, and settles a shared task that
 * DisposeAsync awaits before releasing resources.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Instrumentation;

public sealed class AsyncManagementObjectSearcher : IAsyncDisposable
{

  private readonly BlockingCollection<ManagementBaseObject> _items;

  /// <summary>
  /// Starts at zero and is released once per queued object plus once at the end, so WaitAsync
  /// blocks until something arrives.
  /// </summary>
  private readonly SemaphoreSlim _available;

  /// <summary>
  /// Lets DisposeAsync cancel the shared task itself when Get never ran, instead of awaiting a
  /// search that never started.
  /// </summary>
  private volatile bool _started;

  private readonly TaskCompletionSource<bool> _completion;

  private readonly ManagementObjectSearcher _searcher;

  private readonly ManagementOperationObserver _observer;

  public AsyncManagementObjectSearcher(ObjectQuery query) : this(null, query, null)
  { }

  public AsyncManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(scope, query, null)
  { }

  public AsyncManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
  {
    _items = new BlockingCollection<ManagementBaseObject>();
    _available = new SemaphoreSlim(0);
    // Settling the task inside an observer callback then does not run the awaiting code on that
    // event thread.
    _completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    _searcher = new ManagementObjectSearcher(scope, query, options);
    _observer = new ManagementOperationObserver();

    _observer.ObjectReady += OnObjectReady;
    _observer.Completed += OnCompleted;
  }

  public async IAsyncEnumerable<ManagementBaseObject> Get([EnumeratorCancellation] CancellationToken token = default)
  {
    _started = true;
    try
    {
      _searcher.Get(_observer);
    }
    catch
    {
      //failed, so "unregister" from processing.
      _observer.ObjectReady -= OnObjectReady;
      _observer.Completed -= OnCompleted;

      _items.CompleteAdding();

      _completion.TrySetCanceled(token);

      throw;
    }

    using (token.Register(() =>
    {
      _observer.ObjectReady -= OnObjectReady;
      _observer.Completed -= OnCompleted;

      _items.CompleteAdding();
      // Wakes a consumer parked in WaitAsync so the loop can observe IsCompleted.
      _available.Release();

      _completion.TrySetCanceled(token);
    }))
    {
      // Ends only once adding is complete and the queue is empty, so objects queued before the end
      // are still yielded.
      while (!_items.IsCompleted)
      {
        if (_items.TryTake(out ManagementBaseObject item))
        {
          yield return item;
        }
        else
        {
          await _available.WaitAsync(token).ConfigureAwait(false);
        }
      }

      //await for tcs to notify that all scanning work is completed
      await _completion.Task.ConfigureAwait(false);
    }
  }

  public async ValueTask DisposeAsync()
  {
    if (!_started)
    {
      _completion.TrySetCanceled();
    }

    try
    {
      // A failed or cancelled search surfaces here and is swallowed so cleanup still runs.
      await _completion.Task.ConfigureAwait(false);
    }
    catch(OperationCanceledException)
    { }
    catch(ManagementException)
    { }

    _observer.ObjectReady -= OnObjectReady;
    _observer.Completed -= OnCompleted;

    _searcher.Dispose();
    _items.Dispose();
    _available.Dispose();
  }

  private void OnCompleted(object sender, CompletedEventArgs e)
  {
    _observer.ObjectReady -= OnObjectReady;
    _observer.Completed -= OnCompleted;

    _items.CompleteAdding();
    _available.Release();

    // Faulting the task makes Get throw after it has yielded everything already queued.
    if (e.Status != ManagementStatus.NoError)
    {
      _completion.TrySetException(new ManagementException(e.Status.ToString()));
    }
    else
    {
      _completion.TrySetResult(false);
    }
  }

  private void OnObjectReady(object sender, ObjectReadyEventArgs e)
  {
    //dont process or add to collection when scanning work is completed (or in the process of canceling).
    if(_completion.Task.IsCompleted)
    {
      return;
    }

    _items.TryAdd(e.NewObject);
    _available.Release();
  }
}
