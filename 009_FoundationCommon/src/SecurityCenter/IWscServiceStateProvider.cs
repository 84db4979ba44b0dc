using System;

namespace Foundation.Common.SecurityCenter;

/// <summary>
/// Provides information about the current state of the Windows Security Center service.
/// This interface is designed to enable easier mocking and testing of Security Center service-related functionality.
/// </summary>
public interface IWscServiceStateProvider
{
    /// <summary>
    /// Occurs when the <c>IsRunning</c> property changes.
    /// </summary>
    event EventHandler<ValueEventArgs<bool>> IsRunningChanged;

    /// <summary>
    /// Gets a value indicating whether the Windows Security Center service is currently running.
    /// </summary>
    /// <value>
    /// <c>true</c> if the Windows Security Center service is running; otherwise, <c>false</c>.
    /// </value>
    bool IsRunning
    {
        // Changes to this value raise IsRunningChanged; read it again after subscribing, since a
        // change made before subscribing raises no event.
        get;
    }

    /// <summary>
    /// Gets a value indicating whether the Windows Security Center health API is supported on the current operating system.
    /// </summary>
    /// <value>
    /// <c>true</c> if the Security Center health API is available and supported; otherwise, <c>false</c>.
    /// </value>
    bool IsSupported
    {
        // Reported separately from IsRunning, so check both before relying on Security Center
        // health values.
        get;
    }
}
