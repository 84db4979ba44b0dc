/*
 * Holds four raw times, two as file-time timestamps and two as 100-nanosecond tick counts, and
 * converts them to DateTimeOffset or TimeSpan on each read.
 */
using System;

namespace Foundation.Common.Diagnostics {
    public readonly struct ProcessThreadTimes {
        private readonly long _create;
        private readonly long _exit;
        private readonly long _kernel;
        private readonly long _user;

        public ProcessThreadTimes(long create, long exit, long kernel, long user) {
            _create = create;
            _exit = exit;
            _kernel = kernel;
            _user = user;
        }

        /// <summary>
        /// FromFileTime reads the value as 100-nanosecond intervals since 1601 UTC and returns
        /// local time.
        /// </summary>
        public DateTimeOffset StartTime => DateTimeOffset.FromFileTime(_create);
        public DateTimeOffset ExitTime => DateTimeOffset.FromFileTime(_exit);
        /// <summary>
        /// Measured against the current clock, so it grows with each read.
        /// </summary>
        public TimeSpan UpTime => DateTimeOffset.Now - StartTime;
        public TimeSpan PrivilegedProcessorTime => new TimeSpan(_kernel);
        public TimeSpan UserProcessorTime => new TimeSpan(_user);
        /// <summary>
        /// Kernel and user are both ticks, e.g. 10000000 plus 5000000 gives 1.5 seconds.
        /// </summary>
        public TimeSpan TotalProcessorTime => new TimeSpan(_user + _kernel);
    }
}
