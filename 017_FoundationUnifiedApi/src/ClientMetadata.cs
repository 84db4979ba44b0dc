/*
 * Gathers the values a client reports about itself, and turns a payment method into purchase
 * request fields. ClientMetadata fills every property in its constructor. Version and package name
 * come from this assembly, and language and OS come from the running process. Hardware comes from
 * the supplied IComputerSystem, while the token, device, tag and time zone values start as empty
 * strings for callers to replace. A static debug flag, computed once per process, changes the
 * default package name. SetPurchaseRequestDetailsVisitor writes into the single PurchaseRequest it
 * is given, setting the purchase type and matching data for whichever Visit overload the payment
 * method dispatches to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Extensions;
using Foundation.Common.Rpc.Subscription;
using Foundation.UnifiedApi.Rpc;
using Newtonsoft.Json;

namespace Foundation.UnifiedApi
{
    public class ClientMetadata
    {
        private static readonly Assembly Assembly;
        /// <summary>
        /// Set once in the static constructor. It is true when a debugger is attached or when
        /// GetEntryAssembly returns null, which happens when the process was not started from a
        /// managed executable.
        /// </summary>
        private static readonly Boolean Debug;
        private Version packageVersion;
        private string packageName;
        private IValueProvider<string> languageCodeIso2;
        private string operatingSystemName;
        private IValuable<string> authorizationToken;
        private IValueProvider<string> deviceHash;
        private IValueProvider<string> deviceId;
        private IValueProvider<string> tag;
        private IValueProvider<string> timeZone;
        private string hardwareManufacturer;
        private string hardwareModel;

        static ClientMetadata()
        {
            Assembly = typeof(ClientMetadata).Assembly;
            Debug = System.Diagnostics.Debugger.IsAttached || Assembly.GetEntryAssembly() == null;
        }

        /// <summary>
        /// Uses the default ComputerSystem for hardware details; the other constructor lets a
        /// caller supply them instead.
        /// </summary>
        public ClientMetadata() : this(new ComputerSystem())
        {
        }

        public ClientMetadata(IComputerSystem computerSystem)
        {
            packageVersion = Assembly.GetProductVersion();
            packageName = GetDefaultPackageName();
            languageCodeIso2 = ValueProvider.Create(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            operatingSystemName = Environment.OSVersion.VersionString;
            authorizationToken = Valuable.Create(String.Empty);
            deviceId = ValueProvider.Create(String.Empty);
            deviceHash = ValueProvider.Create(String.Empty);
            tag = ValueProvider.Create(String.Empty);
            timeZone = ValueProvider.Create(String.Empty);
            
            // Throws for a null computerSystem before its Manufacturer and Model are read, after
            // the other defaults are already assigned.
            Check.NotNull(computerSystem, nameof(computerSystem));

            HardwareManufacturer = computerSystem.Manufacturer;
            HardwareModel = computerSystem.Model;
        }

        public Version PackageVersion
        {
            get { return packageVersion; }
            set { packageVersion = value; }
        }

        public string PackageName
        {
            get { return packageName; }
            set { packageName = value; }
        }

        public IValueProvider<string> LanguageCodeIso2
        {
            get { return languageCodeIso2; }
            set { languageCodeIso2 = value; }
        }

        public string OperatingSystemName
        {
            get { return operatingSystemName; }
            set { operatingSystemName = value; }
        }

        public IValuable<string> AuthorizationToken
        {
            get { return authorizationToken; }
            set { authorizationToken = value; }
        }

        public IValueProvider<string> DeviceHash
        {
            get { return deviceHash; }
            set { deviceHash = value; }
        }

        public IValueProvider<string> DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public IValueProvider<string> Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public IValueProvider<string> TimeZone
        {
            get { return timeZone; }
            set { timeZone = value; }
        }

        public string HardwareManufacturer
        {
            get { return hardwareManufacturer; }
            set { hardwareManufacturer = value; }
        }

        public string HardwareModel
        {
            get { return hardwareModel; }
            set { hardwareModel = value; }
        }

        /// <summary>
        /// Exposes the flag computed once in the static constructor, so it stays the same for the
        /// life of the process.
        /// </summary>
        internal static bool IsDebug
        {
            get { return Debug; }
        }

        internal static string GetDefaultPackageName()
        {
            // A null separator array splits on whitespace and RemoveEmptyEntries drops the empty
            // pieces, so joining with an empty string strips all whitespace from the lowercased
            // product name. For example, a product name of "My App" becomes "myapp".
            var hostname = String.Join(String.Empty, Assembly.GetProductName().ToLowerInvariant().Split((string[])null, StringSplitOptions.RemoveEmptyEntries));

            // A debug run ends with ".test", so with the "myapp" example it yields
            // "tv.pelvinia.myapp" normally and "tv.pelvinia.myapp.test" in debug.
            return String.Format(CultureInfo.InvariantCulture, "tv.pelvinia.{0}{1}", hostname, IsDebug ? ".test" : String.Empty);
        }
    }

     internal sealed class SetPurchaseRequestDetailsVisitor : IPaymentDetailsVisitor
    {
        /// <summary>
        /// Every Visit overload writes into this one request, so each visitor instance fills a
        /// single request.
        /// </summary>
        private readonly Rpc.PurchaseRequest request;

        public SetPurchaseRequestDetailsVisitor(Rpc.PurchaseRequest request)
        {
            this.request = request;
        }

        private Rpc.PurchaseRequest Request
        {
            get { return request; }
        }

        public void Visit(PaymentCard method)
        {
            // Rejects a null payment method before any field of the request is changed.
            Check.NotNull(method, "method");

            Request.PurchaseType = PurchaseRequest.Types.Type.CreditCard;
            // Card fields are copied onto the request through the shared mapper rather than set
            // one by one here.
            Request.CreditCardData = UnifiedApiClient.Mapper.Map<CreditCard>(method);
        }

        public void Visit(PayPalAuthorization method)
        {
            Check.NotNull(method, "method");

            Request.PurchaseType = PurchaseRequest.Types.Type.Paypal;
            // PayPal sends its token as the raw payload string, unlike the store case, which sends
            // a JSON object.
            Request.Payload = method.Token;
        }

        public void Visit(StoreAuthorization method)
        {
            Check.NotNull(method, "method");

            // These five keys become the properties of the JSON object sent as the payload, each
            // holding the matching value from the store authorization.
            var payload = new Dictionary<string, Object>
                              {
                                  {"purchaseToken", method.PurchaseToken},
                                  {"collectionToken", method.CollectionToken},
                                  {"appVersion", method.AppVersion},
                                  {"action", method.Action},
                                  {"status", method.Status}
                              };
                
            Request.PurchaseType = PurchaseRequest.Types.Type.WinStore;
            Request.Payload = JsonConvert.SerializeObject(payload);
        }
    }
}
