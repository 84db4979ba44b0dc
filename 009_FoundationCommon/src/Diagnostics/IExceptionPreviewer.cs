namespace Foundation.Common.Diagnostics
{
    /// <summary>
    /// Looks at a reported exception before the handlers run: adds details to its info or
    /// cancels the report. Decorators pass the call on to the previewer they wrap.
    /// </summary>
    public interface IExceptionPreviewer
    {
        void PreviewException(PreviewExceptionEventArgs args);
    }
}

namespace Foundation.Common.Diagnostics
{
    /// <summary>
    /// Keys under which previewers store their findings in ExceptionInfo.
    /// </summary>
    public static class Preview
    {
        public const string Flag = "Preview";
        public const string Ignored = "Preview.Ignored";
        public const string ProcessDetails = "Preview.ProcessDetails";
    }
}
