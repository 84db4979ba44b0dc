/*
 * Links and unlinks this device to a user account through the backend's devices/{id}/users
 * resource and keeps the outcome in persisted settings. Both methods load settings through
 * SettingsService, build the URL from the stored DeviceId, and send one request with a fresh
 * HttpClient. They save settings again only on the status codes they recognise. TryLinkDevice
 * POSTs the stored email and maps 202, 204 and 400 into a LinkingResponse whose Data holds the
 * expiry, the user id or the error text. TryUnlinkDevice DELETEs and reports whether the server
 * answered 200.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Google.ProtocolBuffers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.Linking
{
    public class LinkingService : ILinkingService
    {
        private readonly Settings.ISettingsService _settingsService;

        public LinkingService()
        {
            _settingsService = new Settings.SettingsService();
        }

        public async Task<LinkingResponse> TryLinkDevice()
        {
            var settings = _settingsService.LoadSettings();
            var deviceId = settings.DeviceId;
            var email = settings.UserEmailAddress;
            // For example, with BackendEndpoint "X" and DeviceId "abc" the path is
            // "X/api/v1/devices/abc/users".
            var path = new Uri(string.Format("{0}/api/v1/devices/{1}/users", Utility.BackendEndpoint, deviceId));

            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, path))
            {
                request.Headers.Accept.ParseAdd("application/json");
                // The anonymous object serializes to {"data":{"email":"..."}}, taking the property
                // name from the variable.
                var reqBody = JsonConvert.SerializeObject(new { data = new { email } });
                request.Content = new StringContent(reqBody,
                    Encoding.UTF8);
                // StringContent defaults to text/plain. Only the media type is replaced here, so
                // the utf-8 charset is kept.
                request.Content.Headers.ContentType.MediaType = "application/json";
                // A non-success status does not throw; the status code is read from the response
                // below.
                var response = await httpClient.SendAsync(request);
                var responseStr = await response.Content.ReadAsStringAsync();
                JObject responseData;
                try
                {
                    // A body that is not JSON leaves responseData null, so the status cases below
                    // check for it before reading "data".
                    responseData = JObject.Parse(responseStr);
                }
                catch
                {
                    responseData = null;
                }

                object data = null;
                switch (response.StatusCode)
                {
                    // On 202, "data" is read as an integer expiry, saved as DeviceLinkingTimeOut,
                    // and the status becomes WaitingConfirmation. If the body was not JSON,
                    // nothing is saved and Data stays null.
                    case System.Net.HttpStatusCode.Accepted:
                        if (responseData == null)
                            break;
                        var expires = responseData["data"].ToObject<int>();
                        data = expires;
                        
                        settings.DeviceLinkingTimeOut = expires;
                        settings.LinkingStatus = User.DeviceLinkingStatus.WaitingConfirmation;
                        _settingsService.SaveSettings(settings);
                        break;

                    case System.Net.HttpStatusCode.NoContent:
                        // On 204 the link is already confirmed; a body's "data", if any, carries the
                        // user id, which is stored with the Confirmed status.
                        var userId = responseData != null ? responseData["data"].ToObject<string>() : settings.UserId;
                        // When there is no JSON body, the already stored UserId is kept and
                        // returned.
                        data = userId;
                        settings.UserId = userId;
                        settings.LinkingStatus = User.DeviceLinkingStatus.Confirmed;
                        _settingsService.SaveSettings(settings);
                        break;

                    case System.Net.HttpStatusCode.BadRequest:
                        // On 400, only the error text from "data" is returned, and settings are
                        // left unchanged.
                        data = responseData != null ? responseData["data"].ToObject<string>() : null;
                        break;
                }

                // Any other status returns Data null with settings untouched, so callers must
                // branch on StatusCode.
                return new LinkingResponse
                {
                    Data = data,
                    StatusCode = response.StatusCode
                };
            }
        }

        public async Task<bool> TryUnlinkDevice()
        {
            var settings = _settingsService.LoadSettings();
            var deviceId = settings.DeviceId;
            var path = new Uri(string.Format("{0}/api/v1/devices/{1}/users", Utility.BackendEndpoint, deviceId));

            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Delete, path))
            {
                request.Headers.Accept.ParseAdd("application/json");
                var response = await httpClient.SendAsync(request);
                // Only 200 counts as unlinked. The email is cleared and the status set to
                // NotLinked, while the stored UserId is left as it was.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    settings.UserEmailAddress = string.Empty;
                    settings.LinkingStatus = User.DeviceLinkingStatus.NotLinked;
                    _settingsService.SaveSettings(settings);
                    return true;
                }
            }
            // Any other status returns false with settings unchanged. Exceptions from SendAsync
            // propagate to the caller.
            return false;
        }
    }
}
