/*
 * Holds one pair of byte counters that is serialized by data contract, and builds a fixed 24-entry
 * array of zeroed counters. Only Rx and Tx are data members, so they are the only values that are
 * persisted.
 */
namespace Foundation.Vpn.BandwidthLimit
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class UserTrafficStatistics 
    {
        /// <summary>
        /// The downloaded count goes to Rx and the uploaded count goes to Tx.
        /// </summary>
        public UserTrafficStatistics(long downloadedBytes, long uploadedBytes)
        {
            Rx = downloadedBytes;
            Tx = uploadedBytes;
        }

        /// <summary>
        /// Static and not a data member, so one value is shared by every instance and it is never
        /// serialized.
        /// </summary>
        public static double Speed { get; set; }

        [DataMember]
        public long Rx { get; set; }

        [DataMember]
        public long Tx { get; set; }

        public static UserTrafficStatistics[] CreateHourlyStatistics()
        {
            // The factory runs once per slot, so no two entries refer to the same instance.
            return Fill(new UserTrafficStatistics[24], () => new UserTrafficStatistics(0, 0));
        }

        private static UserTrafficStatistics[] Fill(UserTrafficStatistics[] items, Func<UserTrafficStatistics> factory)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = factory();
            }

            return items;
        }

        public override string ToString()
        {
            // For example, Rx 10 and Tx 5 give "Rx 10, Tx 5".
            return string.Format("Rx {0}, Tx {1}", Rx, Tx);
        }
    }
}
