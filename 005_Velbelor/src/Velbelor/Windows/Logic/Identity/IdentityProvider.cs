using Velbelor.Windows.Logic.Settings;
using Foundation.Common;
using Foundation.Common.Identity;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Velbelor.Windows.Logic.Identity
{
    /// <summary>
    /// Provides the user identity if available.
    /// </summary>
    public class UserIdentityProvider : IIdentityProvider<UserIdentity>
    {
        /// <summary>
        /// The settings.
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Instantiates the class with the settings service.
        /// </summary>
        /// <param name="settingsService">The settings service.</param>
        public UserIdentityProvider(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        /// <summary>
        /// Queries the user identity if available.
        /// </summary>
        /// <returns>The current logged in user - null if none is logged in.</returns>
        public async Task<UserIdentity> QueryIdentity()
        {
            var settings = _settingsService.LoadSettings();
            // The device id saved in settings takes precedence; the machine-derived id is only a
            // fallback when the saved one is null, empty or whitespace.
            var deviceId = settings.DeviceId;
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                deviceId = Utility.DeviceId;
            }

            // Both sources can come back blank, so the id is checked again before building the
            // request; a blank id would otherwise be sent as an empty query parameter.
            if (string.IsNullOrWhiteSpace(deviceId))
                throw new InvalidOperationException(
                    "Retrieval of the user identity requires the device id, which could not be retrieved.");
            
            // The device id is inserted into the query string as is, so the endpoint value must
            // end with a separator for the path to join correctly.
            var requestUri = new Uri($"{Utility.BackendEndpoint}GetIdentity?DeviceId={deviceId}");

            // A new client is created and disposed for each query; the request message is disposed
            // with it.
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, requestUri))
            {
                // Requests JSON explicitly, since the body is parsed as a JSON object below and a
                // non-JSON reply would make JObject.Parse throw.
                request.Headers.Accept.ParseAdd("application/json");
                var responseMessage = await client.SendAsync(request);
                // Any non-success status is turned into an exception, so null is only ever
                // returned for a successful reply missing the expected objects.
                if (!responseMessage.IsSuccessStatusCode)
                    throw new InvalidOperationException(
                        "Retrieval of the user identity resulted in an error.");
                // The body is decoded as UTF-8 regardless of any charset the response declares.
                var responseBytes = await responseMessage.Content.ReadAsByteArrayAsync();
                return ParseUserIdentity(System.Text.Encoding.UTF8.GetString(responseBytes));
            }
        }

        /// <summary>
        /// Parses a user identity from a JSON string.
        /// </summary>
        /// <param name="json">The JSON to parse.</param>
        /// <returns>The user identity from the JSON string.</returns>
        private static UserIdentity ParseUserIdentity(string json)
        {
            // Throws if the body is not a JSON object.
            var userIdentityJson = JObject.Parse(json);
            var userJson = userIdentityJson.GetValue("User") as JObject;
            var usageProfileJson = userIdentityJson.GetValue("UsageProfile") as JObject;
            // A response lacking either the User or UsageProfile object is treated as no signed-in
            // user and yields null rather than an exception; callers must handle null.
            if ((null == userJson) || (null == usageProfileJson))
            {
                return null;
            }
            // Each field below is read with GetValue(...).ToObject, so a missing key throws
            // instead of defaulting; only the two containing objects are checked for absence.
            var expirationDateDiff = userJson.GetValue("ExpiryDate").ToObject<long>();
            // ExpiryDate is read as seconds remaining, not an absolute time: it is added to the
            // current UTC epoch seconds. Example: a value of 86400 gives an expiration one day
            // after this call, so two calls a minute apart yield dates a minute apart.
            var expirationDate = Chrono.ToDateTimeUtc(Chrono.SecondsSinceEpoch(DateTime.UtcNow) + expirationDateDiff);
            // The plan type is derived solely from the Subscribed flag: true maps to Premium,
            // anything else to Free.
            var type = userJson.GetValue("Subscribed").ToObject<bool>() ? UserType.Premium : UserType.Free;
            var recurring = userJson.GetValue("IsRecurring").ToObject<bool>();
            var linked = usageProfileJson.GetValue("LinkedAccount").ToObject<bool>();
            var numberOfLinkedDevices = usageProfileJson.GetValue("CurrentLinkedDevices").ToObject<int>();
            var maxNumberOfDevices = usageProfileJson.GetValue("MaxLinkedDevices").ToObject<int>();
            var email = usageProfileJson.GetValue("Email").ToObject<string>();
            return new UserIdentity(
                type,
                expirationDate,
                recurring,
                linked,
                numberOfLinkedDevices,
                maxNumberOfDevices,
                email);
        }
    }

    /// <summary>
    /// The identity of the current user.
    /// </summary>
    public sealed class UserIdentity
    {
        /// <summary>
        /// The type of the user.
        /// </summary>
        private readonly UserType _type;

        /// <summary>
        /// The expiration date of the users current plan.
        /// </summary>
        private readonly DateTime _expirationDate;

        /// <summary>
        /// Flag if the current plan is recurring.
        /// </summary>
        private readonly bool _recurring;

        /// <summary>
        /// Flag if the user is linked to an email.
        /// </summary>
        private readonly bool _linked;

        /// <summary>
        /// The number of linked devices.
        /// </summary>
        private readonly int _numberOfLinkedDevices;

        /// <summary>
        /// Maximum number of linked devices permitted.
        /// </summary>
        private readonly int _maxNumberOfDevices;

        /// <summary>
        /// The email of the user.
        /// </summary>
        private readonly string _email;

        /// <summary>
        /// Creates the user identity based on from the values passed in.
        /// </summary>
        /// <param name="type">The plan the user is on.</param>
        /// <param name="expirationDate">The expiration date of the plan.</param>
        /// <param name="recurring">Flag if the plan is recurring.</param>
        /// <param name="linked">Flag if the user is linked to an email.</param>
        /// <param name="numberOfLinkedDevices">The number of devices linked.</param>
        /// <param name="maxNumberOfDevices">The maximum number of linked devices permitted.</param>
        /// <param name="email">The email linked.</param>
        public UserIdentity(UserType type, DateTime expirationDate, bool recurring,
            bool linked, int numberOfLinkedDevices, int maxNumberOfDevices, string email)
        {
            _type = type;
            _expirationDate = expirationDate;
            _recurring = recurring;
            _linked = linked;
            _numberOfLinkedDevices = numberOfLinkedDevices;
            _maxNumberOfDevices = maxNumberOfDevices;
            _email = email;
        }

        /// <summary>
        /// The plan the user is on.
        /// </summary>
        public UserType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// The expiration date of the plan.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
        }

        /// <summary>
        /// Flag if the plan is recurring.
        /// </summary>
        public bool Recurring
        {
            get { return _recurring; }
        }

        /// <summary>
        /// Flag if the user is linked to an email.
        /// </summary>
        public bool Linked
        {
            get { return _linked; }
        }

        /// <summary>
        /// The number of devices linked.
        /// </summary>
        public int NumberOfLinkedDevices
        {
            get { return _numberOfLinkedDevices; }
        }

        /// <summary>
        /// The maximum number of linked devices permitted.
        /// </summary>
        public int MaxNumberOfDevices
        {
            get { return _maxNumberOfDevices; }
        }

        /// <summary>
        /// The email linked.
        /// </summary>
        public string EMail
        {
            get { return _email; }
        }
    }
}
