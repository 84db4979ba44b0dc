namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Profile renamed
/// </summary>
public sealed record ProfileNameChangedNotification : AutoConfigurationNotification
{
    /// <summary>
    /// Data
    /// </summary>
    public string OldProfileName
    {
        // The setter is internal and init-only, so consumers outside the assembly can read the old
        // name but never assign it.
        get;
        internal init;
    }

    /// <summary>
    /// Data
    /// </summary>
    public string NewProfileName
    {
        // Set together with the old name when the notification is built.
        get;
        internal init;
    }
}
