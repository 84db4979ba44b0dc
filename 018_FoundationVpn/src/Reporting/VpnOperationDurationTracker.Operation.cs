namespace Foundation.Vpn.Reporting
{
    internal partial class VpnOperationDurationTracker
    {
        private sealed partial class Operation
        {
            /// <summary>
            /// Fixes the duration at the first call; later calls keep it.
            /// </summary>
            public void EnsureStopped()
            {
                if (_isStopped)
                {
                    return;
                }

                Duration = _stopwatch.Elapsed;
                _isStopped = true;
            }
        }
    }
}
