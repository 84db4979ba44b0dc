/*
 * Lists of web service URLs for direct access and for bypass access, plus an invariant-culture
 * text form for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Foundation.Extensions;

namespace Foundation.Vpn.ServiceDiscovery.Gpr
{
    [DataContract]
    public sealed class WebServiceEndpoints
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WebServiceEndpoints()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WebServiceEndpoints(ICollection<Uri> direct, ICollection<Uri> bypass)
        {
            // Stores the collections as given; nothing is copied.
            this.Direct = direct;
            this.Bypass = bypass;
        }

        [DataMember(Name = "direct", IsRequired = false)]
        public ICollection<Uri> Direct { get; internal set; }

        /// <summary>
        /// The contract key "antiblk" maps to Bypass. Both lists are optional, so either may be
        /// null after deserialization.
        /// </summary>
        [DataMember(Name = "antiblk", IsRequired = false)]
        public ICollection<Uri> Bypass { get; internal set; }

        public override string ToString()
        {
            // Invariant culture keeps the text identical in every locale.
            return string.Format(CultureInfo.InvariantCulture, "[Direct: '{0}'][Bypass: '{1}']", Direct.Format(), Bypass.Format());
        }
    }
}
