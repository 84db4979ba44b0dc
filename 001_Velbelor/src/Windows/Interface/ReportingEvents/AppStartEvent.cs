/*
 * Builds the reporting event sent when the app starts, named "proxy_device_start", whose payload
 * holds only the start reason. Create loads the saved settings and sets the device id and the
 * premium or free user type as global properties before it returns the event.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Velbelor.Windows.Interface.Common;
using Foundation.Vpn.VelbeLor.Gpr;
using Foundation.Vpn.VelbeLor.Settings;

namespace Velbelor.Windows.Interface.ReportingEvents
{
    public class AppStartEvent : IGprEvent
    {
        private readonly string _reason;

        public AppStartEvent(string reason)
        {
            _reason = reason;
        }
        
        public string Reason => _reason;
        public string EventName => "proxy_device_start";

        public IDictionary<string, object> Payload
        {
            get
            {
                // Each read builds a new immutable dictionary, and the reason is added even when
                // it is null.
                var builder = ImmutableDictionary.CreateBuilder<string, object>();
                builder.Add("reason", Reason);
                return builder.ToImmutable();
            }
        } 

        public static AppStartEvent Create(string reason)
        {
            var ss = new SettingsService();
            var settings = ss.LoadSettings();

            GprHelpers.AddGlobalProperty("device_id", settings.DeviceId);
            GprHelpers.AddGlobalProperty("user_type", settings.IsPremium ? "premium" : "free");

            return new AppStartEvent(reason);
        }

    }
}
