/*
 * Marks VPN configuration failures as a VpnException subtype and forwards each constructor
 * unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn
{
    [Serializable]
    public class VpnConfigurationException : VpnException
    {
        public VpnConfigurationException()
        {
        }

        public VpnConfigurationException(string message)
            : base(message)
        {
        }

        public VpnConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The protected serialization constructor passes the info and context through, so the type
        /// can be rebuilt under [Serializable] serialization.
        /// </summary>
        protected VpnConfigurationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
