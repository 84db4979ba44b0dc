/*
 * Typed result of parsing the main configuration set: API base URL, ban query, event expiry,
 * latest version, status-page flag and packages.
 */
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.Configuration
{
    public sealed class VelbelorConfiguration
    {
        /// <summary>
        /// Api 的 URL 
        /// </summary>
        public string ApiBaseUrl { get; set; }

        /// <summary>
        /// 事件過期時間
        /// </summary>
        public int EventExpirationPeriod { get; set; }

        public int LatestVersion { get; set; }

        public string BanQuery { get; set; }

        public ICollection<Package> Packages { get; set; }

        public bool ShowStatusPageAfterConnect { get; set; }
    }

    /// <summary>
    /// One package entry; Price stays a string as read from the JSON.
    /// </summary>
    public sealed class Package
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public int PackageId { get; set; }

        public string Price { get; set; }
    }
}
