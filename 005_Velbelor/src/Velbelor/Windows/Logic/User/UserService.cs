/*
 * Registers this device with the backend, links an email address to it and unlinks it, saving
 * results in local settings and reporting them through four events. Each request method creates a
 * fresh NetworkService, subscribes one private handler to its AsyncDataReceived and sends the
 * request. That handler later reads the response, updates the settings and raises the matching
 * event. GetDeviceId leaves a flag in a field that its handler reads when the response arrives.
 * SendUserEmail and UnlinkTheDevice need a device id already saved, which a successful GetDeviceId
 * with autoSaveToSettings true provides.
 */
namespace Velbelor.Windows.Logic.User
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using Foundation.Logger;
    using Microsoft.CSharp.RuntimeBinder;
    using Settings;
    using Velbelor.Windows.Logic.Kochava;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Network;

    public sealed class UserService : IUserService
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(UserService));

        private readonly SettingsService _settingsService;

        /// <summary>
        /// Set by GetDeviceId and read by OnCreateResultReceived when the response arrives, so that
        /// handler sees the value from the most recent call, not the value passed with its own
        /// request.
        /// </summary>
        private bool _doAttribution;

        /// <summary>
        /// Backing delegates for the public events below; Delegate.Remove of the last handler
        /// leaves null, which the ?.Invoke calls skip.
        /// </summary>
        private event NetworkService.AsyncCallbackEventHandler ReceivedDeviceId;

        private event NetworkService.AsyncCallbackEventHandler ReceivedUserId;

        private event EmailConfirmationEventHandler ReceivedEmailConfirmation;

        private event Action<bool> ReceivedDeviceUnlink;

        /// <summary>
        /// info is null whenever success is false.
        /// </summary>
        public delegate void EmailConfirmationEventHandler(bool success, LinkInfo info);

        public UserService()
        {
            _settingsService = new SettingsService();
        }

        public event NetworkService.AsyncCallbackEventHandler OnDeviceIdReceived
        {
            add => ReceivedDeviceId = (NetworkService.AsyncCallbackEventHandler)System.Delegate.Combine(ReceivedDeviceId, value);
            remove => ReceivedDeviceId = (NetworkService.AsyncCallbackEventHandler)System.Delegate.Remove(ReceivedDeviceId, value);
        }

        public event NetworkService.AsyncCallbackEventHandler OnUserIdReceived
        {
            add => ReceivedUserId = (NetworkService.AsyncCallbackEventHandler)System.Delegate.Combine(ReceivedUserId, value);
            remove => ReceivedUserId = (NetworkService.AsyncCallbackEventHandler)System.Delegate.Remove(ReceivedUserId, value);
        }

        public event EmailConfirmationEventHandler OnEmailConfirmationReceived
        {
            add => ReceivedEmailConfirmation = (EmailConfirmationEventHandler)System.Delegate.Combine(ReceivedEmailConfirmation, value);
            remove => ReceivedEmailConfirmation = (EmailConfirmationEventHandler)System.Delegate.Remove(ReceivedEmailConfirmation, value);
        }

        public event Action<bool> OnDeviceUnlinkResultReceived
        {
            add => ReceivedDeviceUnlink = (Action<bool>)System.Delegate.Combine(ReceivedDeviceUnlink, value);
            remove => ReceivedDeviceUnlink = (Action<bool>)System.Delegate.Remove(ReceivedDeviceUnlink, value);
        }

        /// <summary>
        /// Connectivity is checked synchronously first; when offline, handlers of
        /// OnDeviceIdReceived get null instead of a NetworkResult and must allow for it.
        /// </summary>
        public void GetDeviceId(bool autoSaveToSettings = true)
        {
            _doAttribution = autoSaveToSettings;

            var myNetworkService = new NetworkService("", "", "");

            if (myNetworkService.CheckForInternetAccessSync())
            {   
                var url = new Uri(Utility.BackendEndpoint + "/api/devices");
                var requestBody = new Device().ToJson();
                var contentBytes = Encoding.UTF8.GetBytes(requestBody);

                // Subscribing before the send ensures the handler is attached when the response is
                // delivered.
                myNetworkService.AsyncDataReceived += OnCreateResultReceived;
                myNetworkService.SendRequestAsync(url, HttpMethod.Post, contentBytes);
            }
            else
            {
                ReceivedDeviceId?.Invoke(null);
            }
        }

        public void SendUserEmail(string emailAddress)
        {
            // Validation runs before any settings are read, so a bad address changes nothing.
            if (string.IsNullOrWhiteSpace(emailAddress) || !Utility.IsEmailValid(emailAddress))
            {
                throw new ArgumentException("Email address is empty or not valid");
            }

            var settings = _settingsService.LoadSettings();

            if (string.IsNullOrWhiteSpace(settings.DeviceId))
            {
                throw new InvalidOperationException("The device id was not found");
            }

            var url = new Uri($"{Utility.BackendEndpoint}/api/emailVerifications/{settings.DeviceId}");
            var myNetworkService = new NetworkService("", "", "");
            myNetworkService.AsyncDataReceived += OnEmailSendCompleted;

            // The address is saved before the request is sent, so it stays stored even if the
            // backend later rejects it.
            settings.UserEmailAddress = emailAddress;
            _settingsService.SaveSettings(settings);

            var verificationRequest = new EmailVerificationRequest(emailAddress);

            var contentBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(verificationRequest));
            myNetworkService.SendRequestAsync(url, HttpMethod.Post, contentBytes);
        }

        /// <summary>
        /// Only local settings change here; no request is sent to the backend.
        /// </summary>
        public void RemoveEmail()
        {
            var settings = _settingsService.LoadSettings();
            settings.UserEmailAddress = string.Empty;
            settings.LinkingStatus = DeviceLinkingStatus.NotLinked;
            _settingsService.SaveSettings(settings);
        }

        /// <summary>
        /// The outcome reaches OnDeviceUnlinkResultReceived as a bool from OnCancelResultReceived.
        /// </summary>
        public void UnlinkTheDevice()
        {
            var settings = _settingsService.LoadSettings();

            if (string.IsNullOrWhiteSpace(settings.DeviceId))
            {
                throw new InvalidOperationException("The device id was not found");
            }

            var url = new Uri($"{Utility.BackendEndpoint}/api/devices/{settings.DeviceId}");            
            var myNetworkService = new NetworkService("", "", "");
            myNetworkService.AsyncDataReceived += OnCancelResultReceived;
            _settingsService.SaveSettings(settings);
            myNetworkService.SendRequestAsync(url, HttpMethod.Delete);
        }

        /// <summary>
        /// deviceId is placed in the path unchecked, and the handler only logs failures, so callers
        /// get no result event.
        /// </summary>
        public void UpdateDeviceId(string deviceId)
        {
            var myNetworkService = new NetworkService("", "", "");
            var url = new Uri(Utility.BackendEndpoint + "/api/devices/" + deviceId);
            var contentBytes = Encoding.UTF8.GetBytes(new Device().ToJson());

            myNetworkService.AsyncDataReceived += OnUpdateResultReceived;
            myNetworkService.SendRequestAsync(url, HttpMethod.Put, contentBytes);
        }

        private void OnUpdateResultReceived(NetworkResult networkResult)
        {
            // Any status other than 200 is logged as a warning and otherwise ignored.
            if (networkResult.StatusCode != HttpStatusCode.OK)
            {
                Logger.Warn($"OnUpdateResultReceived => {networkResult.StatusCode}");
            }   
        }

        /// <summary>
        /// Handlers of OnDeviceIdReceived run after the new device id is written to settings. Only
        /// 201 Created with a non-blank body counts as success.
        /// </summary>
        private async void OnCreateResultReceived(NetworkResult networkResult)
        {
            // When the flag is false, deviceId stays null, settings are untouched and handlers
            // still get a result marked successful. Because the method is async void, an exception
            // from the tracking await does not reach the NetworkService that raised the callback.
            if (networkResult.StatusCode == HttpStatusCode.Created &&
                !string.IsNullOrWhiteSpace(networkResult.Content))
            {
                networkResult.Success = true;

                string deviceId = null;

                try
                {
                    if (_doAttribution)
                    {
                        // Settings are saved before subscribers are notified and before the
                        // tracking await.
                        var settings = _settingsService.LoadSettings();
                        // Only parses the response; the settings and Utility.DeviceId are written
                        // by the lines below.
                        deviceId = ParseAndUpdateDeviceIdInSettings(networkResult.Content);

                        settings.DeviceId = deviceId;
                        Utility.DeviceId = deviceId;
                        _settingsService.SaveSettings(settings);
                    }
                }
                finally
                {
                    // A failing parse, save or tracking call neither delays nor loses the
                    // notification.
                    ReceivedDeviceId?.Invoke(networkResult);
                }

                // If parsing or saving throws, the exception leaves the method once the finally
                // block has run, so tracking is skipped.
                if (_doAttribution)
                {
                    await KochavaTrackingService.Instance.TryTrackAsync(deviceId);
                }
            }
            else
            {
                networkResult.Success = false;
                ReceivedDeviceId?.Invoke(networkResult);
            }
        }
        private string ParseAndUpdateDeviceIdInSettings(string latestContent)
        {
            // The content must be a JSON object, or JObject.Parse throws.
            dynamic rawResponse = JObject.Parse(latestContent);
            return rawResponse["deviceID"];
        }

        private void OnEmailSendCompleted(NetworkResult networkResult)
        {
            var deviceLinkingStatus = networkResult.StatusCode;

            // The body is parsed before the status is switched on, so a malformed JSON body throws
            // here for every status.
            string linkingResult = HandleUserIdWasReceived(networkResult);
            // Settings are loaded through a separate SettingsService instance but saved through
            // the field.
            var settingsService = new SettingsService();
            var settings = settingsService.LoadSettings();

            switch (deviceLinkingStatus)
            {
                case HttpStatusCode.Accepted:
                        // Example: a 202 body {"timeoutSec":300} stores 300 and marks the link as
                        // waiting. A 202 with an empty body gives an empty string, which
                        // Convert.ToInt32 rejects with a FormatException.
                        settings.DeviceLinkingTimeOut = Convert.ToInt32(linkingResult);
                        settings.LinkingStatus = DeviceLinkingStatus.WaitingConfirmation;
                        _settingsService.SaveSettings(settings);
                        ReceivedUserId?.Invoke(networkResult);
                    break;            
                
                // On 204 No Content the helper returns "userId", and linking counts as confirmed.
                // Without a body the stored user id is kept.
                case HttpStatusCode.NoContent:
                        if (!string.IsNullOrEmpty(linkingResult))
                            settings.UserId = linkingResult;
                        settings.LinkingStatus = DeviceLinkingStatus.Confirmed;
                        _settingsService.SaveSettings(settings);
                        ReceivedUserId?.Invoke(networkResult);
                    break;

                // 400 and 409 leave settings unchanged; any status not listed raises no event at
                // all.
                case HttpStatusCode.BadRequest:
                    ReceivedUserId?.Invoke(networkResult);
                    break;

                case HttpStatusCode.Conflict:
                    ReceivedUserId?.Invoke(networkResult);
                    break;
            }
        }

        /// <summary>
        /// Only 200 is parsed into a LinkInfo. Every other status, 404 included, reports false with
        /// null info.
        /// </summary>
        private void OnEmailCheckCompleted(NetworkResult networkResult)
        {
            var statusCode = networkResult.StatusCode;
            switch (statusCode)
            {
                case HttpStatusCode.OK:
                    networkResult.Success = true;
                    // Success is set before parsing, so handlers see true only if the parse below
                    // does not throw.
                    var info = InternalParseDeviceLinkingResponse(networkResult);

                    ReceivedEmailConfirmation?.Invoke(networkResult.Success, info);
                    break;

                case HttpStatusCode.NotFound:
                    networkResult.Success = false;
                    ReceivedEmailConfirmation?.Invoke(networkResult.Success, null);
                    break;

                default:
                    networkResult.Success = false;
                    ReceivedEmailConfirmation?.Invoke(networkResult.Success, null);
                    break;
            }
        }

        /// <summary>
        /// Example: {"devicesLinked":2,"maxDevicesLinked":5,"userId":"u1"} gives 2 linked of 5
        /// allowed with user id u1.
        /// </summary>
        private LinkInfo InternalParseDeviceLinkingResponse(NetworkResult networkResult)
        {   
            dynamic rawResponse = JObject.Parse(networkResult.Content);
            var info = new LinkInfo
            {
                NumberOfDevicesLinked = Convert.ToInt32(rawResponse["devicesLinked"]),
                MaxNumberOfDevicesLinked = Convert.ToInt32(rawResponse["maxDevicesLinked"]),
                UserId = rawResponse["userId"]
            };

            return info;
        }

        private void OnCancelResultReceived(NetworkResult networkResult)
        {
            // Only 200 counts as unlinked; any other status, including other 2xx codes, reports
            // false.
            ReceivedDeviceUnlink?.Invoke(networkResult.StatusCode == HttpStatusCode.OK);
        }

        /// <summary>
        /// Returns the one field that matters for each status: timeoutSec for 202, userId for 204
        /// and global for 400. Any other status, including 409, yields an empty string.
        /// </summary>
        private string HandleUserIdWasReceived(NetworkResult networkResult)
        {
            var statusCode = networkResult.StatusCode;
            // A blank body returns an empty string before parsing, so an empty 204 keeps the
            // stored user id.
            if (string.IsNullOrWhiteSpace(networkResult.Content))
            {
                return string.Empty;
            }

            dynamic rawResponse = JObject.Parse(networkResult.Content);

            switch (statusCode)
            {
                case HttpStatusCode.Accepted:
                    return rawResponse["timeoutSec"];
                    
                case HttpStatusCode.NoContent:
                    return rawResponse["userId"];

                case HttpStatusCode.BadRequest:
                    return rawResponse["global"];
                    
                case HttpStatusCode.Conflict:
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }
    }
}
