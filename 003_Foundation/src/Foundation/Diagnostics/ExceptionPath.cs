namespace Foundation.Common.Diagnostics
{
    /// <summary>
    /// Values are reporting labels for where an exception was caught; the handling for each lies
    /// outside this enum.
    /// </summary>
    public enum ExceptionPath
    {
        // This is used to refer to exceptions in a catch block.
        CatchBlock,
        // This is used to refer to the WpfApp UI thread.
        WpfDispatcher,
        // This is used to refer to the WpfApp TaskScheduler.
        TaskScheduler,
        // This is used to refer to unhandled exceptions in the AppDomain.
        AppDomain,
    }
}
