namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Screen power change
/// </summary>
public sealed record ScreenPowerChangedNotification : AutoConfigurationNotification
{
    /// <summary>
    /// Data
    /// </summary>
    public bool State
    {
        get;
        // Assignable only inside this assembly during object initialization.
        internal init;
    }
}
