/*
 * Holds a fixed pair of inbound and outbound byte counts, set once by the constructor and exposed
 * as data-contract members named bytes_in and bytes_out.
 */
namespace NEKELCGNPKHJBGNKANGCDDDGNFILPHNEICBB {
    using System.Runtime.Serialization;
    
    [DataContractAttribute()]
    internal sealed class TrafficStatistics {
        /// <summary>
        /// Readonly, so the counts cannot change after construction; no check rejects negative
        /// values.
        /// </summary>
        private readonly long bytesIn;
        
        private readonly long bytesOut;
        
        /// <summary>
        /// Only a getter is declared, so the value comes from the backing field.
        /// </summary>
        [DataMemberAttribute(Name="bytes_in")]
        public long BytesIn {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return bytesIn;
            }
        }

        [DataMemberAttribute(Name="bytes_out")]
        public long BytesOut {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return bytesOut;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TrafficStatistics(long bytesIn, long bytesOut) {
            // This call runs before either field is assigned.
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.LGKLJBGFDFCIJHLLMLDHJKFELAFEGLLDFLOC();
            this.bytesIn = bytesIn;
            this.bytesOut = bytesOut;
        }
    }
}
