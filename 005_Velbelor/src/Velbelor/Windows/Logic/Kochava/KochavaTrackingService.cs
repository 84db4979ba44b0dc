/*
 * Reports an app install once to a remote tracking endpoint and records success in local data
 * storage so that later calls skip the request. TryTrackAsync checks the stored flag, then awaits
 * TrackInstallAsync, which builds a UTF-8 JSON body with GenerateRequestData and posts it through
 * NetworkService on a background task. The flag is written only when the reply's kv_status is 1. A
 * single instance is created lazily with the storage returned by Utility.GetDataStorage.
 */
using System;
using Velbelor.Windows.Logic.Network;
using Foundation.Common.Data;
using Foundation.Common.Web;
using Foundation.Logger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.Kochava
{
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    public class KochavaTrackingService
    {
        private static readonly Uri KochavaUrl = new Uri("https://control.kochava.com/track/kvTrack");
        /// <summary>
        /// Lazy&lt;T&gt; with the default mode is thread-safe, so the private constructor runs at
        /// most once, on the first read of Instance.
        /// </summary>
        private static readonly Lazy<KochavaTrackingService> LazyInstance =
            new Lazy<KochavaTrackingService>(() => new KochavaTrackingService(Utility.GetDataStorage()));

        /// <summary>
        /// Gets the thread-safe singleton instance
        /// </summary>
        public static KochavaTrackingService Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }
        private readonly IDataStorage _dataStorage;
        private readonly NetworkService _networkService;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(KochavaTrackingService));

        //Only can be instantiated by the lazyInstance
        private KochavaTrackingService(IDataStorage dataStorage)
        {
            _dataStorage = dataStorage;
            _networkService = new NetworkService();
        }

        public async Task<bool> TryTrackAsync(string deviceId)
        {
            // The stored flag defaults to false when absent. Once it is set, this returns false,
            // so callers get false both when the install was already tracked and when tracking
            // failed.
            if (_dataStorage.Read("kochava_track_install_success", false)) return false;

            var result = await TrackInstallAsync(deviceId);
            
            if (result)
            {
                try
                {
                    // If this write fails, the method still returns true, but the flag stays unset
                    // and a later call will send the install again.
                    _dataStorage.Write("kochava_track_install_success", true);
                }
                catch
                {
                    //It is critically that no exceptions get thrown to external code
                }
            }
            return result;
        }

        private Task<bool> TrackInstallAsync(string deviceId)
        {
            // SendRequest is synchronous, so it runs on a thread-pool task to avoid blocking the
            // awaiting caller.
            return Task.Factory.StartNew(() =>
                {
                    var request = GenerateRequestData(deviceId);
                    string strResp;
                    try
                    {
                        strResp = _networkService.SendRequest(
                            KochavaUrl,
                            HttpMethod.Post,
                            string.Empty,
                            request,
                            "application/json",
                            HttpHeaderUtility.SystemUserAgent);
                    }
                    catch (System.Net.WebException e)
                    {
                        // Only WebException is turned into false here. Any other exception faults
                        // the task and is rethrown at the await in TryTrackAsync.
                        Logger.Error(e, $"Error during installation using Kochava");
                        return false;
                    }

                    // A null or empty reply counts as failure without attempting to parse it.
                    if (string.IsNullOrEmpty(strResp))
                    {
                        return false;
                    }
                    var response = JObject.Parse(strResp);

                    // Success requires kv_status to be exactly 1; for example, a reply of
                    // {"kv_status":0} yields false.
                    return response.Value<int>("kv_status") == 1;
                }
            );
        }
        
        private byte[] GenerateRequestData(string deviceId)
        {
            // The body carries action "install", an app id, and item_description with the app
            // version and the device id nested under app_source.app_store.
            var data = new JObject
            {
                { "action", "install" },
                { "kochava_app_id", "YOUR_KOCHAVA_APP_ID" },
                {
                    "item_description", new JObject
                    {
                        { "app_version", Utility.AppVersion },
                        {
                            "app_source", new JObject
                            {
                                { "app_store", deviceId }
                            }
                        }
                    }
                }
            };
            var dataString = data.ToString();
            // These bytes are sent as the POST body with content type application/json.
            return Encoding.UTF8.GetBytes(dataString);
        }
    }
}
