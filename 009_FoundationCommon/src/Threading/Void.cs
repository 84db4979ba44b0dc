namespace Foundation.Common.Threading
{
    /// <summary>
    /// The result type of a task that yields no value.
    /// </summary>
    public readonly struct Void
    {
        public static readonly Void Value = default;
    }
}
