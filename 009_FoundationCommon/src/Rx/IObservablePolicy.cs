namespace Foundation.Common.Rx
{
    /// <summary>
    /// Policy settings for observable subscriptions.
    /// </summary>
    public interface IObservablePolicy
    {
        /// <summary>
        /// Indicates whether to trigger the actions on subscribe.
        /// </summary>
        /// <value><see langword="true"/> to trigger the actions on subscribe; otherwise <see langword="false"/>.</value>
        bool NotifyOnSubscribe { get; }
    }
}
