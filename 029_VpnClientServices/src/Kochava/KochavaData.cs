/*
 * Defines the data-contract objects serialized as an install request. The root object carries a
 * fixed app id, the action "install" and a nested data object. That data object holds the product
 * version string and the device hash, wrapped in a device-ids object.
 */
using System.Runtime.Serialization;
using Foundation.Annotations;
using Foundation.Vpn.Sdk;

namespace Velbelor.Windows.Services.Kochava
{
    [DataContract]
    internal sealed class KochavaRequest
    {
        public KochavaRequest([NotNull] IProductInstance productInstance)
        {
            Check.NotNull(productInstance, nameof(productInstance));

            // Data is built once from the same instance, but it stays settable, so serialization
            // writes whatever was assigned last.
            Data = new KochavaRequestData(productInstance);
        }

        [DataMember(Name = "kochava_app_id")]
        public string KochavaAppId => "<KOCHAVA_APP_ID>";

        [DataMember(Name = "action")]
        public string Action => "install";

        [DataMember(Name = "data")]
        public KochavaRequestData Data { get; set; }
    }

    [DataContract]
    internal sealed class KochavaRequestData
    {
        public KochavaRequestData([NotNull] IProductInstance productInstance)
        {
            AppVersion = productInstance.Version.ToString();
            // The device hash value goes under the "custom" key inside "device_ids"; Version is
            // turned into text with its own ToString.
            DeviceIds = new KochavaDeviceIds {Custom = productInstance.DeviceHash.Value};
        }

        [DataMember(Name = "app_version")]
        public string AppVersion { get; set; }

        [DataMember(Name = "device_ids")]
        public KochavaDeviceIds DeviceIds { get; set; }
    }

    [DataContract]
    internal sealed class KochavaDeviceIds
    {
        [DataMember(Name = "custom")]
        public string Custom { get; set; }
    }
}
