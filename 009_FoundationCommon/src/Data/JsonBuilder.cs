using Foundation.Common.Extensions;
using JetBrains.Annotations;
using Foundation.Annotations;
using Newtonsoft.Json;

#nullable enable

namespace Foundation.Common.Data;

/// <summary>
/// Writes inspected values to a JsonWriter, holding each property name until its value arrives.
/// </summary>
internal sealed class JsonBuilder : IObjectInspector
{
    readonly bool skipNullValues;
    readonly JsonWriter writer;
    string? propertyKey;

    public JsonBuilder([NotNull] JsonWriter writer) : this(writer, false) { }

    public JsonBuilder([NotNull] JsonWriter writer, bool skipNullValues)
    {
        this.writer = Foundation.Annotations.Check.NotNull(writer, nameof(writer));
        this.skipNullValues = skipNullValues;
    }

    JsonWriter Writer => writer;

    // Place the property name in a deferral storage then output to the json writer
    // once we have a value we care about. This is to improve performance and allow
    // us to skip writing
    public void PropertyKey(string name) => Foundation.Common.Extensions.StringExtensions.TryRemoveStress(name, out propertyKey);

    public void StartObject()
    {
        VerifyPropertyAvailable();
        Writer.WriteStartObject();
    }

    public void EndObject() => Writer.WriteEndObject();

    public void StartArray()
    {
        VerifyPropertyAvailable();
        Writer.WriteStartArray();
    }

    public void EndArray() => Writer.WriteEndArray();

    public void Value(object? item)
    {
        // Dropping the pending key keeps the name out of the output; the next PropertyKey call
        // sets a new one.
        if (skipNullValues && item == null)
        {
            propertyKey = null;
            return;
        }
        VerifyPropertyAvailable();
        Writer.WriteValue(item);
    }

    void VerifyPropertyAvailable()
    {
        // No pending key means an array element or root value, so only the value is written.
        if (propertyKey == null)
        {
            return;
        }
        Writer.WritePropertyName(propertyKey);
        propertyKey = null;
    }
}
