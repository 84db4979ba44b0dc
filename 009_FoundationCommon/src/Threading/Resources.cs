namespace Foundation.Common.Threading
{
    /// <summary>
    /// Message texts of the threading classes (the resource strings of the original assembly).
    /// </summary>
    internal static class Resources
    {
        internal const string AwaitableExecutionQueueError = "The queued operation {0} failed";
    }
}
