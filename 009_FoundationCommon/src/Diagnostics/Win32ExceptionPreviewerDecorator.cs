/*
 * Records the native error code and the HRESULT error code of a Win32Exception in the exception
 * info, then forwards the preview to the next previewer unless the preview was cancelled.
 */
using System.ComponentModel;
using Foundation.Annotations;

namespace Foundation.Common.Diagnostics
{
    public sealed class Win32ExceptionPreviewerDecorator : IExceptionPreviewer
    {
        #region Methods
        internal static void EnhanceExceptionInfo(ExceptionInfo info, Win32Exception win32Exception)
        {
            // Keys join the type name and the property name, giving
            // "Win32Exception.NativeErrorCode" and "Win32Exception.ErrorCode".
            info[nameof(Win32Exception) + "." + nameof(win32Exception.NativeErrorCode)] = win32Exception.NativeErrorCode;
            info[nameof(Win32Exception) + "." + nameof(win32Exception.ErrorCode)] = win32Exception.ErrorCode;
        }
        #endregion

        #region Constructors
        public Win32ExceptionPreviewerDecorator(IExceptionPreviewer nextPreviewer)
        {
            NextPreviewer = Check.NotNull(nextPreviewer, nameof(nextPreviewer));
        }
        #endregion

        #region Properties
        private IExceptionPreviewer NextPreviewer { get; }
        #endregion

        #region IExceptionPreviewer Members
        public void PreviewException(PreviewExceptionEventArgs args)
        {
            Check.NotNull(args, nameof(args));

            if (args.Cancel)
            {
                return;
            }

            // The exception object itself takes precedence; the base exception is examined only
            // when the object is not a Win32Exception.
            if (args.Info.ExceptionObject is Win32Exception caughtException)
            {
                EnhanceExceptionInfo(args.Info, caughtException);
            }
            else if (!(args.Info.BaseException is null)
                && args.Info.BaseException is Win32Exception rootException)
            {
                EnhanceExceptionInfo(args.Info, rootException);
            }


            // Forwarding happens whether or not any codes were added.
            NextPreviewer.PreviewException(args);
        }
        #endregion
    }
}
