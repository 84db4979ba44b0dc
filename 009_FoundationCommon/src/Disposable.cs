/*
 * Builds IDisposable and IAsyncDisposable objects from delegates, bound arguments or groups of
 * other disposables, so cleanup code can be handed around and run later in a using block. The
 * Create overloads check their input, then return either a shared empty instance, a small private
 * class that stores the delegate and its arguments until disposal, or an aggregate that disposes
 * many items. Collection overloads choose by element count: zero gives the empty singleton, one
 * wraps that item, and two or more build an aggregate. The factory methods return delegates that
 * make a fresh disposable on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common
{
  
  public static class Disposable
  {
    // -----------------------------------------------
    #region IDisposable

    private sealed class EmptyDisposable : IDisposable
    {
      /// <summary>
      /// Does nothing, so the single shared instance can be disposed any number of times.
      /// </summary>
      public void Dispose()
      { }
    }
    

    
    
    /// <summary>
    /// One instance serves every caller of Empty and CreateEmpty; reference comparisons against
    /// Empty therefore hold.
    /// </summary>
    private static readonly IDisposable EmptyInstance = new EmptyDisposable();
    public static IDisposable Empty => EmptyInstance;

    private sealed class SimpleDisposable : IDisposable
    {
      /// <summary>
      /// Nullable: Dispose skips the call when no finalizer was stored.
      /// </summary>
      private readonly Action? myFinalizer;

      public SimpleDisposable(Action? finalizer)
      {
        myFinalizer = finalizer;
      }

      private Action? Finalizer => myFinalizer;

      /// <summary>
      /// Nothing records that disposal happened, so each call to Dispose invokes the finalizer
      /// again.
      /// </summary>
      public void Dispose() => Finalizer?.Invoke();
    }

    /// <summary>
    /// Returns true only when the item implements IDisposable and was disposed; a null item fails
    /// the type test and returns false.
    /// </summary>
    public static bool TryDispose<T>(T item)
    {
      if (item is IDisposable disposable)
      {
        disposable.Dispose();
        return true;
      }
      
      return false;
    }
    
    /// <summary>
    /// The returned factory skips initialization and asks finalizerFactory for a new finalizer each
    /// time it is called.
    /// </summary>
    public static Func<IDisposable> CreateFactory(Func<Action> finalizerFactory)
    {
      return CreateFactory(null, finalizerFactory);
    }
    
    /// <summary>
    /// Each call of the returned factory first gets and runs an initializer, then gets a fresh
    /// finalizer to wrap. If the initializer throws, no disposable is created and finalizerFactory
    /// is never called.
    /// </summary>
    public static Func<IDisposable> CreateFactory(Func<Action>? initializerFactory, Func<Action> finalizerFactory)
    {
      finalizerFactory.NotNull(nameof(finalizerFactory));
      return () =>
             {
               if (initializerFactory != null)
               {
                 var initializer = initializerFactory();
                 initializer();
               }

               return new SimpleDisposable(finalizerFactory());
             };
    }
    
    /// <summary>
    /// Unlike the overload above, the same initializer and finalizer delegates are reused by every
    /// disposable the factory makes.
    /// </summary>
    public static Func<IDisposable> CreateFactory(Action? initializer, Action finalizer)
    {
      finalizer.NotNull(nameof(finalizer));
      return () =>
             {
               initializer?.Invoke();
               return new SimpleDisposable(finalizer);
             };
    }

    public static IDisposable Create(Action? finalizer)
    {
      finalizer.NotNull(nameof(finalizer));

      return new SimpleDisposable(finalizer);
    }

    /// <summary>
    /// Stores the argument at creation, so Dispose passes the value captured then, not a later one.
    /// The two- and three-argument classes below follow the same pattern.
    /// </summary>
    private sealed class SimpleDisposable<T1> : IDisposable
    {
      private readonly Action<T1> myAction;
      private readonly T1        myArg1;

      public SimpleDisposable(Action<T1> action, T1 arg1)
      {
        myAction = action;
        myArg1 = arg1;
      }

      private Action<T1> Action => myAction;

      private T1 Arg1 => myArg1;

      /// <summary>
      /// Unlike the argument-free class, the action here is not null-checked, so Create's check is
      /// what guards it.
      /// </summary>
      public void Dispose() => Action(Arg1);
    }
    
    public static IDisposable Create<T1>(Action<T1> finalizer, 
                                         T1         arg1)
    {
      finalizer.NotNull(nameof(finalizer));

      return new SimpleDisposable<T1>(finalizer, arg1);
    }

    private sealed class SimpleDisposable<T1, T2> : IDisposable
    {
      private readonly Action<T1, T2> myAction;
      private readonly T1             myArg1;
      private readonly T2             myArg2;

      public SimpleDisposable(Action<T1, T2> action, T1 arg1, T2 arg2)
      {
        myAction = action;
        myArg1 = arg1;
        myArg2 = arg2;
      }

      private Action<T1, T2> Action => myAction;

      private T1 Arg1 => myArg1;

      private T2 Arg2 => myArg2;

      public void Dispose() => Action(Arg1, Arg2);
    }
    
    public static IDisposable Create<T1, T2>(Action<T1, T2> finalizer, 
                                             T1             arg1, 
                                             T2             arg2)
    {
      finalizer.NotNull(nameof(finalizer));
      return new SimpleDisposable<T1, T2>(finalizer, arg1, arg2);
    }

    private sealed class SimpleDisposable<T1, T2, T3> : IDisposable
    {
      private readonly Action<T1, T2, T3> myAction;
      private readonly T1                 myArg1;
      private readonly T2                 myArg2;
      private readonly T3                 myArg3;

      public SimpleDisposable(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
      {
        myAction = action;
        myArg1 = arg1;
        myArg2 = arg2;
        myArg3 = arg3;
      }

      private Action<T1, T2, T3> Action => myAction;

      private T1 Arg1 => myArg1;

      private T2 Arg2 => myArg2;

      private T3 Arg3 => myArg3;

      public void Dispose() => Action(Arg1, Arg2, Arg3);
    }
    
    public static IDisposable Create<T1, T2, T3>(Action<T1, T2, T3> finalizer, 
                                                 T1                 arg1, 
                                                 T2                 arg2,
                                                 T3                 arg3)
    {
      finalizer.NotNull(nameof(finalizer));
      return new SimpleDisposable<T1, T2, T3>(finalizer, arg1, arg2, arg3);
    }
    
    
    

    /// <summary>
    /// Arrays implement ICollection&lt;T&gt;, so the cast only exposes Count and routes to the
    /// count-based overload.
    /// </summary>
    public static IDisposable Create(params IDisposable[] disposables)
    {
      disposables.NotNull(nameof(disposables));

      return Create((ICollection<IDisposable>) disposables);
    }

    /// <summary>
    /// Null or empty input gives Empty. Otherwise, only elements that implement IDisposable are
    /// kept, which also drops nulls. Example: { stream, "text", null } leaves one item, so the
    /// result wraps stream alone.
    /// </summary>
    public static IDisposable Create(params object[] disposables)
    {
      if (disposables == null || disposables.IsEmpty())
        return Empty;

      return Create(disposables.OfType<IDisposable>());
    }

    /// <summary>
    /// Count chooses the result: 0 gives Empty, 1 wraps the item's own Dispose method, and 2 or
    /// more build an aggregate.
    /// </summary>
    public static IDisposable Create(ICollection<IDisposable> disposables)
    {
      disposables.NotNull(nameof(disposables));

      switch (disposables.Count)
      {
        case 0:  return Empty;
        case 1:  return new SimpleDisposable(disposables.First().Dispose);
        default: return new AggregateDisposable(disposables);
      }
    }
    
    public static IDisposable Create(IEnumerable<IDisposable> disposables)
    {
      disposables.NotNull(nameof(disposables));

      // A sequence that is not already a collection is copied to an array. This enumerates it once
      // here and gives Create a Count.
      var collection = disposables as ICollection<IDisposable>;
      
      collection ??= disposables.ToArray();
      
      return Create(collection);
    }

    public static IDisposable ToDisposable(this IEnumerable<IDisposable> disposables)
    {
      return Create(disposables);
    }

    private sealed class AggregateDisposable : IDisposable
    {
      private readonly IEnumerable<IDisposable> myDisposables;

      public AggregateDisposable(IEnumerable<IDisposable> paramDisposables)
      {
        // Keeps a read-only view, so later disposals walk one fixed set of items.
        myDisposables = paramDisposables as IReadOnlyCollection<IDisposable> ?? paramDisposables.ToReadOnlyCollection();
      }

      private IEnumerable<IDisposable> Disposables => myDisposables;

      /// <summary>
      /// Disposes items in order and skips nulls. Each failure is caught so the remaining items
      /// still get disposed. Example: of three items, the second throws; the first and third are
      /// still disposed, then an AggregateException holding one inner exception is thrown.
      /// </summary>
      public void Dispose()
      {
        var exceptions = new List<Exception>();

        foreach (var disposable in Disposables)
          try
          {
            disposable?.Dispose();
          }
          catch (Exception e)
          {
            exceptions.Add(e);
          }

        if (!exceptions.IsEmpty())
          throw new AggregateException(exceptions);
      }
    }

    public static IDisposable CreateEmpty() => Empty;

    #endregion 

    // -----------------------------------------------
    #region IAsyncDisposable

    private sealed class EmptyAsyncDisposable : IAsyncDisposable
    {

      /// <summary>
      /// Returns an already completed task, so awaiting it finishes at once.
      /// </summary>
      public ValueTask DisposeAsync()
      {
        return new ValueTask(Task.CompletedTask);
      }
    }

    private static readonly IAsyncDisposable AsyncEmptyInstance = new EmptyAsyncDisposable();
    public static IAsyncDisposable AsyncEmpty => AsyncEmptyInstance;

    /// <summary>
    /// Returns true only for items implementing IAsyncDisposable. ConfigureAwait(false) means the
    /// code after the await does not go back to the caller's synchronization context.
    /// </summary>
    public static async Task<bool> TryAsyncDispose<T>(T item)
    {
      if (item is IAsyncDisposable asyncDisposable)
      {
        await asyncDisposable.DisposeAsync()
                             .ConfigureAwait(false);
        return true;
      }
      return false;
    }
   
    
    
    
    public static IAsyncDisposable CreateAsyncEmpty() => AsyncEmpty;
    
    /// <summary>
    /// Also implements IDisposable, but its Dispose is empty. Synchronous disposal never runs the
    /// finalizer; only DisposeAsync does. The generic variants below behave the same way.
    /// </summary>
    private sealed class SimpleAsyncDisposable : IAsyncDisposable, IDisposable
    {
      private readonly Func<ValueTask> myFinalizer;

      public SimpleAsyncDisposable(Func<ValueTask> finalizer)
      {
        myFinalizer = finalizer;
      }

      private Func<ValueTask> Finalizer => myFinalizer;

      /// <summary>
      /// Awaits the finalizer first; the Dispose that follows does nothing.
      /// </summary>
      public async ValueTask DisposeAsync()
      {
       await Finalizer().ConfigureAwait(false);
       Dispose();
      }

      public void Dispose() { }
    }
    
    public static IAsyncDisposable Create(Func<ValueTask>? finalizer)
    {
      finalizer.NotNull(nameof(finalizer));

      return new SimpleAsyncDisposable(finalizer);
    }

    private sealed class SimpleAsyncDisposable<T> : IAsyncDisposable, IDisposable
    {
      private readonly Func<T, ValueTask> myFinalizer;
      private readonly T                  myArg;

      public SimpleAsyncDisposable(Func<T, ValueTask> finalizer, T arg)
      {
        myFinalizer = finalizer;
        myArg        = arg;
      }

      private Func<T, ValueTask> Finalizer => myFinalizer;

      private T Arg => myArg;

      public async ValueTask DisposeAsync()
      {
        await Finalizer(Arg).ConfigureAwait(false);
        Dispose();
      }

      public void Dispose() { }
    }
    
    public static IAsyncDisposable Create<T>(Func<T, ValueTask>? finalizer, 
                                             T                   arg)
    {
      finalizer.NotNull(nameof(finalizer));

      return new SimpleAsyncDisposable<T>(finalizer, arg);
    }

    private sealed class SimpleAsyncDisposable<T1, T2> : IAsyncDisposable, IDisposable
    {
      private readonly Func<T1, T2, ValueTask> myFinalizer;
      private readonly T1                      myArg1;
      private readonly T2                      myArg2;

      public SimpleAsyncDisposable(Func<T1, T2, ValueTask> finalizer, T1 arg1, T2 arg2)
      {
        myFinalizer = finalizer;
        myArg1 = arg1;
        myArg2 = arg2;
      }

      private Func<T1, T2, ValueTask> Finalizer => myFinalizer;

      private T1 Arg1 => myArg1;

      private T2 Arg2 => myArg2;

      public async ValueTask DisposeAsync()
      {
        await Finalizer(Arg1, Arg2).ConfigureAwait(false);
        Dispose();
      }

      public void Dispose() { }
    }
    
    public static IAsyncDisposable Create<T1, T2>(Func<T1, T2, ValueTask>? finalizer, 
                                                  T1             arg1, 
                                                  T2             arg2)
    {
      finalizer.NotNull(nameof(finalizer));
      return new SimpleAsyncDisposable<T1, T2>(finalizer, arg1, arg2);
    }

    private sealed class SimpleAsyncDisposable<T1, T2, T3> : IAsyncDisposable, IDisposable
    {
      private readonly Func<T1, T2, T3, ValueTask> myFinalizer;
      private readonly T1                          myArg1;
      private readonly T2                          myArg2;
      private readonly T3                          myArg3;

      public SimpleAsyncDisposable(Func<T1, T2, T3, ValueTask> finalizer, T1 arg1, T2 arg2, T3 arg3)
      {
        myFinalizer = finalizer;
        myArg1 = arg1;
        myArg2 = arg2;
        myArg3 = arg3;
      }

      private Func<T1, T2, T3, ValueTask> Finalizer => myFinalizer;

      private T1 Arg1 => myArg1;

      private T2 Arg2 => myArg2;

      private T3 Arg3 => myArg3;

      public async ValueTask DisposeAsync()
      {
        await Finalizer(Arg1, Arg2, Arg3).ConfigureAwait(false);
        Dispose();
      }

      public void Dispose() { }
    }
    
    public static IAsyncDisposable Create<T1, T2, T3>(Func<T1, T2, T3, ValueTask>? finalizer, 
                                                      T1                           arg1, 
                                                      T2                           arg2,
                                                      T3                           arg3)
    {
      finalizer.NotNull(nameof(finalizer));
      return new SimpleAsyncDisposable<T1, T2, T3>(finalizer, arg1, arg2, arg3);
    }
    
    

    public static IAsyncDisposable Create(params IAsyncDisposable?[] disposables)
    {
      disposables.NotNull(nameof(disposables));

      return Create((ICollection<IAsyncDisposable?>) disposables);
    }

    public static IAsyncDisposable Create(ICollection<IAsyncDisposable?> disposables)
    {
      disposables.NotNull(nameof(disposables));

      switch (disposables.Count)
      {
        case 0:  return AsyncEmpty;
        // A single null element gives AsyncEmpty instead of a wrapper around a null reference.
        case 1:  return disposables.First() is { } single ? new SimpleAsyncDisposable(single.DisposeAsync) : AsyncEmpty;
        default: return new AggregateAsyncDisposable(disposables);
      }
    }
    
    public static IAsyncDisposable Create(IEnumerable<IAsyncDisposable?> disposables)
    {
      disposables.NotNull(nameof(disposables));

      // Runtime type tests ignore nullable annotations, so any ICollection<IAsyncDisposable>
      // passes through without being copied.
      var collection = disposables as ICollection<IAsyncDisposable>;
      
      collection ??= disposables.ToArray();
      
      return Create(collection);
    }

    public static IAsyncDisposable ToDisposable(this IEnumerable<IAsyncDisposable?> disposables)
    {
      return Create(disposables);
    }

    private sealed class AggregateAsyncDisposable : IAsyncDisposable, IDisposable
    {
      private readonly IEnumerable<IAsyncDisposable?> myDisposables;

      public AggregateAsyncDisposable(IEnumerable<IAsyncDisposable?> paramDisposables)
      {
        myDisposables = paramDisposables as IReadOnlyCollection<IAsyncDisposable> ?? paramDisposables.ToReadOnlyCollection();
      }

      private IEnumerable<IAsyncDisposable?> Disposables => myDisposables;

      /// <summary>
      /// The query is lazy: Task.WhenAll enumerates it, which starts every non-null DisposeAsync in
      /// collection order without waiting between them, so disposals run concurrently. Calls that
      /// already completed successfully are left out, while faulted or pending ones become Tasks.
      /// Awaiting the combined task rethrows the first exception if any failed.
      /// </summary>
      public async ValueTask DisposeAsync()
      {
        var tasks = Disposables.Where(disposable => disposable != null)
                               .Select(disposable => disposable!.DisposeAsync())
                               .Where(task => !task.IsCompletedSuccessfully)
                               .Select(task => task.AsTask());

        await Task.WhenAll(tasks)
                  .ConfigureAwait(false);

        Dispose();
      }

      /// <summary>
      /// Does nothing, so using this object in a synchronous using block disposes none of the
      /// items.
      /// </summary>
      public void Dispose()
      {
        // do nothing
      }
    }
   
    #endregion
  }
}
