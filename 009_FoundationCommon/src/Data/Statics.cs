/*
 * Holds one shared FormatterConverter for serialization code in the assembly to reuse.
 */
namespace Foundation.Common.Data
{
    using System.Runtime.Serialization;

    using Annotations;

    internal static class Statics
    {
        [NotNull]
        public static readonly IFormatterConverter FormatterConverter = new FormatterConverter();
    }
}
