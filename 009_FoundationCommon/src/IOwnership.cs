namespace Foundation.Common
{
    /// <summary>
    /// Holds an object for its user; disposing the ownership releases the object.
    /// </summary>
    public interface IOwnership<out T> : IDisposable
    {
        T Owned { get; }
    }
}
