/*
 * Holds disposables and releases them together in reverse order of addition. After Dispose the bag
 * is empty and Add refuses new items, while enumeration yields whatever is currently held.
 */
using System.Collections;
using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common;

public sealed class DisposableBag : IDisposable, IEnumerable<IDisposable>
{
    private readonly List<IDisposable> _disposables;
    private bool _isDisposed;

    public DisposableBag(int initialCapacity = 1)
    {
        _disposables = new List<IDisposable>(initialCapacity);
    }

    public void Add(IDisposable disposable)
    {
        Check.NotNull(disposable);

        // Checked after the null check, so a null argument is reported through Check.NotNull even
        // on a disposed bag.
        if (_isDisposed)
        {
            throw new ObjectDisposedException("DisposableBag");
        }

        _disposables.Add(disposable);
    }

    public void Dispose()
    {
        // Reversing first makes disposal last-in, first-out. With A then B added, B is disposed
        // before A. A second Dispose finds the list already cleared and disposes nothing.
        _disposables.Reverse();
        _disposables.DisposeAll();
        _disposables.Clear();

        _isDisposed = true;
    }

    public IEnumerator<IDisposable> GetEnumerator()
    {
        return _disposables.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
