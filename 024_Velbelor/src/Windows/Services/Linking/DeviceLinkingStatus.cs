namespace Velbelor.Windows.Services.Linking
{
    // Linking device to user possible states.
    public enum DeviceLinkingStatus
    {
        /// <summary>
        /// Linking proceeds from NotLinked to WaitingForConfirmation by e-mail, then Confirmed.
        /// </summary>
        NotLinked,                 // Device is not linked.
        WaitingForConfirmation,    // Device is linking by email, waiting for confirmation.
        Confirmed                  // Device is successfully confirmed.
    }
}
