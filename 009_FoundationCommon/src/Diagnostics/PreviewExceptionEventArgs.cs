/*
 * Event data that hands an ExceptionInfo to handlers and lets them set a Cancel flag, which starts
 * false.
 */
using System;
using Foundation.Annotations;

namespace Foundation.Common.Diagnostics
{
    public sealed class PreviewExceptionEventArgs : EventArgs
    {
        private readonly ExceptionInfo _info;

        private bool _cancel;

        public PreviewExceptionEventArgs(ExceptionInfo info)
        {
            _info = Check.NotNull(info, nameof(info));
        }

        public ExceptionInfo Info => _info;

        /// <summary>
        /// Settable by any handler; a later handler given this same instance can overwrite an
        /// earlier one's value.
        /// </summary>
        public bool Cancel
        {
            get => _cancel;
            set => _cancel = value;
        }
    }
}
