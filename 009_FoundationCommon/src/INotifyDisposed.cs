namespace Foundation.Common
{
    /// <summary>
    /// A disposable object that tells when it has been disposed.
    /// </summary>
    public interface INotifyDisposed : IDisposable
    {
        event EventHandler Disposed;
    }
}
