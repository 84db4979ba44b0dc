namespace Foundation.Vpn.VelbeLor.User
{
    using System;
    using System.Net.Http;
    using System.Text;
    using Kochava;
    using Network;
    using NLog;
    using Settings;

    /// <summary>
    ///     User service handles all transactions between country query and user authentication on launch.
    /// </summary>
    public sealed class UserService : IUserService
    {
        private const string DefaultAccept = "application/json";
        private const string DefaultContentType = "application/json";
        private readonly SettingsService _settingsService;
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set on each GetDeviceId call and read later by the callback, so overlapping calls with
        /// different flags leave the last value in effect for all pending responses.
        /// </summary>
        private bool _autoSaveDeviceIdToSettings;

        /// <summary>
        ///     Initializes a new instance of a user service.
        /// </summary>
        public UserService()
        {
            _settingsService = new SettingsService();
        }

        /// <summary>
        ///     Attempts to receive a new device identifier. Calling this method multiple times may result in receiving
        ///     different device id (which is not good)
        /// </summary>
        public void GetDeviceId(bool autoSaveToSettings = true)
        {
            _autoSaveDeviceIdToSettings = autoSaveToSettings;

            var networkService = new NetworkService(DefaultAccept, DefaultContentType);

            // quickly check for internet connection
            if (networkService.CheckForInternetAccessSync())
            {
                var uri = new Uri(Utility.BackendEndpoint + "/v2/devices");

                var jsonString = new Device().ToJson();
                var jsonData = Encoding.UTF8.GetBytes(jsonString);

                // The handler is attached before sending, so a response that completes quickly is
                // not lost.
                networkService.AsyncDataReceived += DeviceIdResultReceived;

                networkService.SendRequestAsync(uri, HttpMethod.Post, jsonData);
            }
            else
            {
                // Invoke the callback with null
                OnDeviceIdReceived?.Invoke(null);
            }
        }

        /// <summary>
        ///     Sends user email address to server for device linking.
        /// </summary>
        /// <param name="emailAddress">Email address.</param>
        public void SendUserEmail(string emailAddress)
        {
            // Validation happens before anything is saved, so an invalid address never reaches
            // settings.
            if (string.IsNullOrWhiteSpace(emailAddress) || !Utility.IsEmailValid(emailAddress))
            {
                throw new ArgumentException(StringResources.Error_User_InvalidEmailAddress);
            }

            var settings = _settingsService.LoadSettings();
            if (string.IsNullOrWhiteSpace(settings.DeviceId))
            {
                throw new InvalidOperationException(StringResources.Error_User_UserId_DeviceIdNotAvailable);
            }

            var uri = new Uri(
                $"{Utility.BackendEndpoint}/v2/devices/{settings.DeviceId}/link");

            var networkService = new NetworkService(DefaultAccept, DefaultContentType);
            networkService.AsyncDataReceived += UserIdResultReceived;

            // save the user's email
            settings.UserEmailAddress = emailAddress;
            _settingsService.SaveSettings(settings);

            // Create JSON body & send link request
            var jsonObject = new {link = new {user_email = emailAddress}};

            var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObject);
            var jsonData = Encoding.UTF8.GetBytes(jsonString);

            networkService.SendRequestAsync(uri, HttpMethod.Post, jsonData);
        }

        /// <summary>
        ///     Sets user linked email to empty and updates settings file
        /// </summary>
        public void RemoveEmail()
        {
            var settings = _settingsService.LoadSettings();
            settings.UserEmailAddress = string.Empty;
            settings.LinkingStatus = DeviceLinkingStatus.NotLinked;
            _settingsService.SaveSettings(settings);
        }

        /// <summary>
        ///     Unlinks the device from the user account.
        /// </summary>
        public void UnlinkTheDevice()
        {
            var settings = _settingsService.LoadSettings();

            if (string.IsNullOrWhiteSpace(settings.DeviceId))
            {
                throw new InvalidOperationException(StringResources.Error_User_UserId_DeviceIdNotAvailable);
            }

            var uri = new Uri(
                $"{Utility.BackendEndpoint}/v2/devices/{settings.DeviceId}/link");

            var networkService = new NetworkService(DefaultAccept, DefaultContentType);
            networkService.AsyncDataReceived += DeviceUnlinkDataReceived;

            // This saves the settings just loaded, unchanged; the link state is not cleared here.
            _settingsService.SaveSettings(settings);

            // DELETE goes to the same /link path used for linking, with no body.
            networkService.SendRequestAsync(uri, HttpMethod.Delete);
        }

        /// <summary>
        ///     Called when device id is received.
        /// </summary>
        public event NetworkService.AsyncCallbackEventHandler OnDeviceIdReceived;

        /// <summary>
        ///     Called when user id is received.
        /// </summary>
        public event NetworkService.AsyncCallbackEventHandler OnUserIdReceived;

        /// <summary>
        ///     Called when the email confirmation result is available.
        /// </summary>
        public event EmailConfirmationEventHandler OnEmailConfirmationReceived;

        public delegate void EmailConfirmationEventHandler(bool success, LinkInfo info);

        /// <summary>
        ///     Called when device unlinking result is received.
        /// </summary>
        public event Action<bool> OnDeviceUnlinkResultReceived;

        /// <summary>
        ///     Sends the current device description to the server for the given device id.
        /// </summary>
        /// <param name="deviceId"></param>
        public void UpdateDeviceId(string deviceId)
        {
            var networkService = new NetworkService(DefaultAccept, DefaultContentType);

            var uri = new Uri(Utility.BackendEndpoint + "/v2/devices/" + deviceId);

            var jsonString = new Device().ToJson();
            var jsonData = Encoding.UTF8.GetBytes(jsonString);

            networkService.AsyncDataReceived += UpdateDevideIdResultReceived;

            networkService.SendRequestAsync(uri, HttpMethod.Put, jsonData);
        }

        private void UpdateDevideIdResultReceived(NetworkResult result)
        {
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Logger.Warn($"Unable to update device id information, status code: {result.StatusCode}");
            }
        }

        /// <summary>
        /// This is async void, so an exception from parsing, tracking or saving cannot be caught by
        /// the caller and goes to the synchronization context.
        /// </summary>
        private async void DeviceIdResultReceived(NetworkResult result)
        {
            var code = result.StatusCode;
            // Only 201 with a non-empty body counts as success. A 200 or an empty body is reported
            // as failure.
            if (code == System.Net.HttpStatusCode.Created && !string.IsNullOrWhiteSpace(result.Content))
            {
                result.Success = true;
                string deviceId = null;

                try
                {
                    // save received device id to settings
                    if (_autoSaveDeviceIdToSettings)
                    {
                        var currentSettings = _settingsService.LoadSettings();
                        // The id is parsed only when auto-save is on. Otherwise callers must read it
                        // from result.Content themselves.
                        deviceId = ParseDeviceIdResponse(result.Content);

                        // The id is written to settings and to Utility.DeviceId before subscribers
                        // are notified and before the tracking call is awaited.
                        currentSettings.DeviceId = deviceId;
                        Utility.DeviceId = deviceId;
                        _settingsService.SaveSettings(currentSettings);
                    }
                }
                finally
                {
                    // Subscribers are notified after the id is saved (even when parsing or saving
                    // fails), and before the tracking call, so a slow or failing tracking call
                    // neither delays nor loses the notification.
                    OnDeviceIdReceived?.Invoke(result);
                }

                if (_autoSaveDeviceIdToSettings)
                {
                    await KochavaTrackingService.Instance.TryTrackAsync(deviceId);
                }
            }
            else
            {
                result.Success = false;
                OnDeviceIdReceived?.Invoke(result);
            }
        }

        private string ParseDeviceIdResponse(string response)
        {
            var jsonObject = Newtonsoft.Json.Linq.JObject.Parse(response);
            // This returns null if "device_id" is absent, and null is then saved as the DeviceId.
            var deviceId = (string) jsonObject["device_id"];

            return deviceId;
        }

        private void UserIdResultReceived(NetworkResult result)
        {
            var code = result.StatusCode;
            // This parses the body before checking the status code, so a non-JSON body
            // throws here even for codes that ignore the content.
            var content = ParseUserIdResponse(result);

            var settingsService = new SettingsService();
            var currentSettings = settingsService.LoadSettings();

            switch (code)
            {
                case System.Net.HttpStatusCode.Accepted:
                    // For 202 the content is the server's time_to_wait, converted to an int. For
                    // example "30" gives 30.
                    currentSettings.DeviceLinkingTimeOut = Convert.ToInt32(content);
                    currentSettings.LinkingStatus = DeviceLinkingStatus.WaitingConfirmation;

                    _settingsService.SaveSettings(currentSettings);

                    OnUserIdReceived?.Invoke(result);
                    break;
                case System.Net.HttpStatusCode.NoContent:
                    // For 204 the user_id is read from a body. If the response actually has no
                    // content, the stored user id is kept.
                    if (!string.IsNullOrEmpty(content))
                    {
                        currentSettings.UserId = content;
                    }
                    currentSettings.LinkingStatus = DeviceLinkingStatus.Confirmed;
                    _settingsService.SaveSettings(currentSettings);

                    OnUserIdReceived?.Invoke(result);
                    break;
                case System.Net.HttpStatusCode.BadRequest:
                    OnUserIdReceived?.Invoke(result);
                    break;
                case System.Net.HttpStatusCode.Conflict:
                    OnUserIdReceived?.Invoke(result);
                    break;
            }
        }

        private string ParseUserIdResponse(NetworkResult result)
        {
            var code = result.StatusCode;
            if (string.IsNullOrWhiteSpace(result.Content))
            {
                return null;
            }

            dynamic jsonObject = Newtonsoft.Json.Linq.JObject.Parse(result.Content);

            switch (code)
            {
                case System.Net.HttpStatusCode.Accepted:
                    // With dynamic, these members are JTokens converted to string on return. A
                    // missing field yields null.
                    return jsonObject.time_to_wait;
                case System.Net.HttpStatusCode.NoContent:
                    return jsonObject.user_id;
                case System.Net.HttpStatusCode.BadRequest:
                    return jsonObject.status;
                case System.Net.HttpStatusCode.Conflict:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        private void ConfirmEmailDataReceived(NetworkResult result)
        {
            var code = result.StatusCode;
            switch (code)
            {
                case System.Net.HttpStatusCode.OK:
                    result.Success = true;
                    var info = ParseConfirmEmailResponse(result);
                    OnEmailConfirmationReceived?.Invoke(result.Success, info);
                    break;
                // 404 is handled the same way as any other non-OK status; both report failure with
                // null info.
                case System.Net.HttpStatusCode.NotFound:
                    result.Success = false;
                    OnEmailConfirmationReceived?.Invoke(result.Success, null);
                    break;
                default:
                    result.Success = false;
                    OnEmailConfirmationReceived?.Invoke(result.Success, null);
                    break;
            }
        }

        private LinkInfo ParseConfirmEmailResponse(NetworkResult result)
        {
            dynamic jsonObject = Newtonsoft.Json.Linq.JObject.Parse(result.Content);

            var info = new LinkInfo
            {
                NumberOfDevicesLinked = Convert.ToInt32(jsonObject.devices_linked),
                MaxNumberOfDevicesLinked = Convert.ToInt32(jsonObject.max_links),
                UserId = jsonObject.user_id
            };

            return info;
        }

        private void DeviceUnlinkDataReceived(NetworkResult result)
        {
            // Only 200 counts as success; 204 or any other status reports false.
            OnDeviceUnlinkResultReceived?.Invoke(result.StatusCode == System.Net.HttpStatusCode.OK);
        }
    }
}
