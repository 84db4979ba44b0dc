/*
 * Holds the settings that ParseConfiguration reads from the main configuration's JSON; each
 * property is filled from one top-level key, and Packages is built from the packages array.
 */
using System.Collections.Generic;
using Foundation.Vpn.VelbeLor.WindowsService.Gui;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Vpn.VelbeLor.Configuration
{
    public sealed class VelbelorConfiguration
    {
        public string ApiBaseUrl { get; set; }

        public int EventExpirationPeriod { get; set; }

        public int LatestVersion { get; set; }

        public string BanQuery { get; set; }

        public ICollection<Package> Packages { get; set; }

        public bool ShowStatusPageAfterConnect { get; set; }
    }
}
