namespace Velbelor.Windows.Interface.Common.Enums
{
    /// <summary>
    /// Type of subscription.
    /// </summary>
    internal enum SubscriptionType
    {
        /// <summary>
        /// Members have implicit values from zero upward; reordering changes their numbers.
        /// </summary>
        OneMonth,
        SixMonths,
        OneYear,
        TryFree,
    }
}
