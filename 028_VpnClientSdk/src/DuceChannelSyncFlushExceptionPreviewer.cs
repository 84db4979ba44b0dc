/*
 * Cancels previews of rendering failures raised by the WPF composition channel's SyncFlush and
 * tries to stop them from happening again. PreviewException passes the exception info through
 * overloads that first check the failing method and then branch on the exception type. An
 * out-of-memory error switches the whole process to software rendering and saves that choice in
 * DataStorage. A render-thread COM failure writes a multisample setting to the user's graphics
 * registry key instead. Initialize reads the saved render mode back, so a switch made in one run
 * applies in the next. Each handler's result becomes args.Cancel before the next previewer in the
 * chain runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence.Registry;
using Foundation.Common.Diagnostics;
using Foundation.Common.Interop;
using Foundation.Extensions;
using Foundation.Composition;

namespace Velbelor.Windows.Sdk
{
    internal sealed class DuceChannelSyncFlushExceptionPreviewer : IExceptionPreviewer, IInitializable, IDisposable
    {
        private const string ProcessRenderModeKey = @"ProcessRenderMode";
        private const string DuceChannelClass = @"System.Windows.Media.Composition.DUCE+Channel";
        private const string SyncFlushMethod = @"SyncFlush";
        private const string MaxMultisampleTypeKey = @"MaxMultisampleType";
        private const string AvalonGraphicsKey = @"HKCU32:Software\Microsoft\Avalon.Graphics";
        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

        public DuceChannelSyncFlushExceptionPreviewer(IDataContainer dataStorage, IExceptionPreviewer nextPreviewer)
        {
            NextPreviewer = nextPreviewer.NotNull(nameof(nextPreviewer));
            DataStorage = dataStorage.NotNull(nameof(dataStorage));

            // If the per-user graphics key cannot be opened, UserDataStorage stays null and
            // render-thread COM failures are never cancelled.
            if (new RegistryDataContainerFactory().TryOpen(AvalonGraphicsKey, false, out var userDataStorage))
                UserDataStorage = userDataStorage;

        }

        private IExceptionPreviewer NextPreviewer { get; }
        private IDataContainer DataStorage { get; }
        private IDataContainer UserDataStorage { get; }

        /// <summary>
        /// Only the registry container opened in the constructor is disposed here; the injected
        /// DataStorage is not.
        /// </summary>
        public void Dispose()
        {
            Disposable.TryDispose(UserDataStorage);
        }

        public void PreviewException(PreviewExceptionEventArgs args)
        {
            args.NotNull(nameof(args));

            // When a preview arrives already cancelled, this method returns without calling
            // NextPreviewer for it.
            if (args.Cancel)
                return;

            // Cancel is overwritten rather than combined with its earlier value, and NextPreviewer
            // runs whether or not this previewer cancelled.
            args.Cancel = HandleException(args.Info);
            NextPreviewer.PreviewException(args);
        }

        private bool HandleException<T>(T exception)
            where T : Exception
        {
            switch (exception)
            {
                case COMException comException:
                    return HandleException(comException);
                case OutOfMemoryException _:
                    return HandleOutOfMemoryException();
                default:
                    // Any other exception type thrown from SyncFlush is still treated as handled
                    // and cancelled.
                    return true;
            }
        }

        private bool HandleOutOfMemoryException()
        {
            // If the process already renders in software, nothing more can be switched, so the
            // exception is simply cancelled.
            if (RenderOptions.ProcessRenderMode == RenderMode.SoftwareOnly)
                return true;

            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

            // A failed write returns false but leaves the in-memory switch to software rendering
            // in place for this run.
            if (!DataStorage.TryWriteAny(ProcessRenderModeKey, RenderOptions.ProcessRenderMode))
            {
                Logger.Warn(@"Failed to store process render mode.");
                return false;
            }

            return true;
        }

        private bool HandleException(COMException exception)
        {
            if (!exception.Match(HRESULT.UCEERR_RENDERTHREADFAILURE))
                return false;

            if (UserDataStorage == null || !UserDataStorage.TryWriteAny(MaxMultisampleTypeKey, 1))
            {
                Logger.Warn(@"Failed to store MaxMultisampleType.");
                return false;
            }

            return true;
        }

        private bool HandleException(ExceptionInfo exceptionInfo)
        {
            Exception baseException = exceptionInfo.BaseException;
            System.Reflection.MethodBase targetSite = baseException.TargetSite;
            Type declaringType = targetSite?.DeclaringType;

            // Both checks are case-insensitive and null-safe, so an exception without a TargetSite
            // or declaring type is left uncancelled.
            if (!string.Equals(targetSite?.Name, SyncFlushMethod, StringComparison.OrdinalIgnoreCase))
                return false;

            if (!string.Equals(declaringType?.FullName, DuceChannelClass, StringComparison.OrdinalIgnoreCase))
                return false;

            return HandleException(baseException);
        }

        void IInitializable.Initialize()
        {
            if (DataStorage.TryRead(ProcessRenderModeKey, out RenderMode renderMode))
                RenderOptions.ProcessRenderMode = renderMode;
        }
    }
}
