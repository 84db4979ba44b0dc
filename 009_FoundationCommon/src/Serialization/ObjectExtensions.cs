/*
 * Serializes any object to a JSON string with Newtonsoft.Json, either compact or indented on
 * request; both overloads go through the same argument check.
 */
using Foundation.Annotations;
using Newtonsoft.Json;

namespace Foundation.Common.Serialization;

public static class ObjectExtensions
{
    public static string ToJson([NotNull] this object source)
    {
        return ToJson(source, false);
    }

    public static string ToJson([NotNull] this object source, bool prettyPrint)
    {
        Check.NotNull(source, nameof(source));

        var formatting = prettyPrint ? Formatting.Indented : Formatting.None;
        return JsonConvert.SerializeObject(source, formatting);
    }
}
