namespace Foundation.Vpn.VelbeLor.User
{
    /// <summary>
    ///     Device Link Information
    /// </summary>
    public sealed class LinkInfo
    {
        /// <summary>
        ///     Maximum number of devices allowed to be linked to the email
        /// </summary>
        public int MaxNumberOfDevicesLinked { get; set; }

        /// <summary>
        ///     Number of devices currently linked to the given email
        /// </summary>
        public int NumberOfDevicesLinked { get; set; }

        /// <summary>
        ///     UserID of the linked device
        /// </summary>
        public string UserId { get; set; }
    }
}
