namespace Foundation.Vpn.Security
{
    /// <summary>
    /// Factory that creates authorization string builders
    /// </summary>
    internal interface IAuthorizationStringBuilderFactory
    {
        /// <summary>
        /// Creates a new authorization string builder
        /// </summary>
        /// <returns>A new auth string builder</returns>
        AuthorizationStringBuilder Create();
    }
}
