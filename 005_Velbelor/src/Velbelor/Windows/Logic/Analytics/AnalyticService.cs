/*
 * Sends analytic events as UTF-8 POST bodies to one fixed endpoint. The constructor creates the
 * settings and network services, fixes the target URI and picks a client identifier once.
 * SendAnalytics then wraps each description in a CommonEventPostData, formats it to text, traces
 * that text and hands its bytes to the network service. Exceptions raised while building or
 * sending are caught and traced rather than passed to the caller.
 */
using System;
using System.Net.Http;
using System.Text;
using Velbelor.Windows.Logic.Analytics.Data;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor;
using Foundation.Vpn.VelbeLor.Network;
using Foundation.Vpn.VelbeLor.Settings;
using Newtonsoft.Json;
using NLog;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.Analytics
{
    public sealed class AnalyticService : IAnalyticService
    {
        /// <summary>
        /// Shared by every instance and assigned in the static constructor, so it is ready before
        /// any instance method runs.
        /// </summary>
        private static readonly ILogger logger;
        private readonly string deviceId;

        private readonly Uri url;
        private readonly SettingsService settingsService;
        private readonly NetworkService networkService;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AnalyticService()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
            this.settingsService = new SettingsService();
            this.networkService = new NetworkService();
            this.url = new Uri(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3468));
            Foundation.Vpn.VelbeLor.Settings.Settings settings = this.settingsService.LoadSettings();
            // A stored DeviceId wins unless it is null, empty or whitespace; only then is the SDK
            // device hash used.
            this.deviceId = string.IsNullOrWhiteSpace(settings.DeviceId) ? Foundation.Vpn.VpnSdk.DeviceHash.Value : settings.DeviceId;
            // When both sources are blank, the all-zero GUID text is used instead, so every event
            // carries a non-blank client id.
            if (string.IsNullOrWhiteSpace(this.deviceId))
            {
                Guid empty = Guid.Empty;
                this.deviceId = empty.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendAnalytics(string description)
        {
            try
            {
                CommonEventPostData commonEventPostData = new CommonEventPostData();
                commonEventPostData.ClientId = this.deviceId;
                commonEventPostData.Description = description;
                // The same formatted text is written to the trace log and sent as the request
                // body, so the log shows exactly what was posted.
                string str = commonEventPostData.ToString();
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                AnalyticService.logger.Trace(CultureInfo.InvariantCulture, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3550), str);
                this.networkService.SendRequest(this.url, HttpMethod.Post, bytes);
            }
            catch (Exception ex)
            {
                // Analytics failures are only traced at the lowest level, so a failed send never
                // interrupts the feature that reported the event.
                AnalyticService.logger.Trace(ex, MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3604));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AnalyticService()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
            AnalyticService.logger = LogManager.GetCurrentClassLogger();
        }
    }
}
