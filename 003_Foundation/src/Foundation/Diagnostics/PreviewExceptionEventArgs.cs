using System.Runtime.CompilerServices;

namespace Foundation.Common.Diagnostics
{
    using Guard = Foundation.Common.Guard;

    /// <summary>
    /// Provides data for <see cref="Foundation.Diagnostics.ExceptionManager.PreviewException"/> event.
    /// </summary>
    public sealed class PreviewExceptionEventArgs : System.EventArgs
    {
        private readonly ExceptionInfo _info;
        /// <summary>
        /// Cancel starts false, so handlers run unless a preview listener opts out.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Foundation.Diagnostics.PreviewExceptionEventArgs"/> class.
        /// </summary>
        /// <param name="info">The event info data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreviewExceptionEventArgs(ExceptionInfo info)
        {
            _info = Guard.VerifyArgumentNotNull(info);
        }

        /// <summary>
        /// Gets the event info data.
        /// </summary>
        public ExceptionInfo Info
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _info; }
        }

        /// <summary>
        /// Gets or sets value indicating whether the event has been processed.
        /// </summary>
        public bool Cancel
        {
            // Setting Cancel to true makes ExceptionManager skip the registered exception
            // handlers. The error has already been logged by then.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _cancel; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { _cancel = value; }
        }
    }
}
