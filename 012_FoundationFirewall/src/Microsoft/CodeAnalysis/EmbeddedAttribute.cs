/*
 * Declares an internal marker attribute that carries no data.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Without AttributeUsage, it may be applied to any target.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
