namespace Foundation.Common;

/// <summary>
/// Provides a generic cloning interface for the support of class instance copy.
/// For instance, the support of immutability, allowance to have a stateful utilities (i.g. serializers), etc.
/// </summary>
/// <typeparam name="T">A type of cloned instance</typeparam>
public interface ICloneable<out T> where T : class, ICloneable<T>
{
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>A cloned instance of this object</returns>
    T Clone();
}
