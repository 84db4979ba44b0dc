namespace Foundation.Common
{
    /// <summary>
    /// Invariant formats for values stored as text: each reads back exactly what it wrote.
    /// </summary>
    internal static class Constant
    {
        public const string FormatDouble = "R";
        public const string FormatDateTime = "O";
        public const string FormatTimeSpan = "c";
        public const string FormatGuid = "D";
    }

    /// <summary>
    /// The name under which the value wrappers show and serialize their value.
    /// </summary>
    internal static class DebugDisplay
    {
        public const string Value = "Value";
    }
}
