namespace Foundation.Common.Data;

/// <summary>
/// Defines an instrument for object properties and/or values examination.
/// </summary>
public interface IObjectInspector
{
    /// <summary>
    /// Invokes when a property was encountered.
    /// </summary>
    /// <param name="name">The name of property.</param>
    void PropertyKey(string name);

    /// <summary>
    /// Invokes when value was encountered.
    /// </summary>
    /// <param name="item">The value of object property (can be null).</param>
    void Value(object item);

    /// <summary>
    /// Invokes when object inspection was start.
    /// </summary>
    void StartObject();

    /// <summary>
    /// Invokes when object inspection was finished.
    /// </summary>
    void EndObject();

    /// <summary>
    /// Invokes when array inspection was start.
    /// </summary>
    void StartArray();

    /// <summary>
    /// Invokes when array inspection was finished.
    /// </summary>
    void EndArray();
}
