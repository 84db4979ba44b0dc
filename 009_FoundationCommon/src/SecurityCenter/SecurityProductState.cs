namespace Foundation.Common.SecurityCenter
{
    /// <summary>
    /// Decoded form of the product state word: provider, provider state and signature freshness.
    /// </summary>
    public sealed class SecurityProductState
    {
        private readonly WscSecurityProvider _provider;
        private readonly WscSecurityProviderState _state;
        private readonly bool _upToDate;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="provider">The provider associated with this product.</param>
        /// <param name="state">The state of the associated product.</param>
        /// <param name="upToDate">
        /// When <see langword="true"/>, the associated product is up-to-date.
        /// </param>
        public SecurityProductState(WscSecurityProvider provider, WscSecurityProviderState state, bool upToDate)
        {
            _provider = provider;
            _state = state;
            _upToDate = upToDate;
        }

        public WscSecurityProvider Provider
        {
            get { return _provider; }
        }

        public WscSecurityProviderState State
        {
            get { return _state; }
        }

        public bool UpToDate
        {
            get { return _upToDate; }
        }

        /// <summary>
        /// Byte 2 is the provider, byte 1 the state and byte 0 the signature status, where zero
        /// means up to date. For example 0x00061000 gives provider 0x06, state 0x10 and up to date.
        /// </summary>
        internal static SecurityProductState Create(uint rawState)
        {
            // Values not defined in the enums are cast through as they are, without validation.
            var provider = (WscSecurityProvider)((rawState >> 16) & 0xff);
            var state = (WscSecurityProviderState)((rawState >> 8) & 0xff);
            bool upToDate = (rawState & 0xff) == 0x00;

            return new SecurityProductState(provider, state, upToDate);
        }
    }
}
