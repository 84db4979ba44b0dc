using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Foundation.Common;
using Foundation.Common.Extensions;

namespace Foundation.Vpn.Reporting
{
    /// <summary>
    /// Provides a default implementation of <see cref="IVpnOperationDurationTracker"/>.
    /// </summary>
    internal partial class VpnOperationDurationTracker : IVpnOperationDurationTracker
    {
        /// <summary>
        /// Operations that last this long or less are dropped and never reported; the comparison is
        /// strict, so exactly 50 ms is dropped too.
        /// </summary>
        private static readonly TimeSpan OperationDurationThreshold = TimeSpan.FromMilliseconds(50);

        private readonly object _lock;

        /// <summary>
        /// Immutable, so Complete can hand out the queue as it stood under the lock and enumerate
        /// it outside the lock while nothing changes underneath.
        /// </summary>
        private ImmutableQueue<Operation> _completedOperations;
        private Operation? _currentOperation;
        private bool _isCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="VpnOperationDurationTracker"/> class.
        /// </summary>
        public VpnOperationDurationTracker()
        {
            _lock = new object();
            _completedOperations = ImmutableQueue<Operation>.Empty;
        }

        /// <inheritdoc />
        public void TrackOperationStart(string operation)
        {
            lock (_lock)
            {
                // Starting a new operation closes the previous one first, so at most one operation
                // is ever timed at once and each start ends the one before it.
                TrackOperationEnd();
                _currentOperation = Operation.Start(operation.ToSnakeCase());
            }
        }

        /// <summary>
        /// Tracks the end of the current operation if any.
        /// </summary>
        /// <remarks>This method must always be called within the system lock.</remarks>
        private void TrackOperationEnd()
        {
            // After Complete nothing is recorded anymore, even if a stage is still being started.
            if (_isCompleted)
            {
                return;
            }

            if (_currentOperation is not { } operation)
            {
                return;
            }

            // Fixes the duration at this moment, so the threshold check and the later report use
            // the same value.
            operation.EnsureStopped();

            if (operation.Duration > OperationDurationThreshold)
            {
                _completedOperations = _completedOperations.Enqueue(operation);
            }
        }

        /// <inheritdoc />
        public IEnumerable<(string operation, TimeSpan duration)> Complete()
        {
            ImmutableQueue<Operation> completedOperations;

            // Ending the last operation and marking the tracker complete happen together under the
            // lock, so no start can slip in between.
            lock (_lock)
            {
                TrackOperationEnd();

                // Invalidate all the data so that tracking is not possible anymore.
                _currentOperation = null;
                _isCompleted = true;

                completedOperations = _completedOperations;
            }

            // This part runs after the lock is released; the queue is immutable, so it cannot
            // change underneath.
            var result = new List<(string Name, TimeSpan Duration)>();
            foreach (var operation in completedOperations)
            {
                operation.Deconstruct(out var name, out var duration);
                result.Add((name, duration));
            }

            return result;
        }

        /// <summary>
        /// A single tracked operation with its measured duration.
        /// </summary>
        private sealed partial class Operation
        {
            private readonly ValueStopwatch _stopwatch;
            private bool _isStopped;
            private readonly string _name;

            private Operation(string name)
            {
                _name = name;
                _stopwatch = ValueStopwatch.StartNew();
            }

            public string Name => _name;

            public TimeSpan Duration { get; private set; }

            public static Operation Start(string name)
            {
                return new Operation(name);
            }

            public void Deconstruct(out string name, out TimeSpan duration)
            {
                name = Name;
                duration = Duration;
            }
        }
    }
}
