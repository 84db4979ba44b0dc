namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The answer to linking the device to an e-mail account, by the HTTP code the backend gives.
    /// </summary>
    public enum DeviceLinkStatus
    {
        /// <summary>The backend gave no known answer.</summary>
        InternalError = 0,

        /// <summary>Accepted: the e-mail to confirm the link was sent.</summary>
        Success = 202,

        /// <summary>Already done: the device is linked to that account.</summary>
        AlreadyLinkedToUser = 204,

        /// <summary>The request was refused.</summary>
        UserNotAuthenticated = 400,

        /// <summary>The account cannot take the device.</summary>
        UserNotPremium = 409,

        /// <summary>The account has as many devices as it may link, for now.</summary>
        TooManyDevicesLinked = 423
    }
}
