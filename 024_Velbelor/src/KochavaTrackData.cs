/*
 * Carries the per-install part of a track request: an app version and a nested device-id object,
 * serialized under "app_version" and "device_ids". The constructor reads both from the product
 * instance. It turns Version into a string and copies the device hash value into
 * KochavaDeviceIds.Custom, and KochavaTrackRequest nests the result under its "data" member.
 */
namespace Velbelor {
	namespace Windows {
		namespace Services {
			namespace Kochava {
				using Foundation.Vpn.Sdk;
				using System.Runtime.Serialization;

				[System.Runtime.Serialization.DataContractAttribute]
				internal sealed class KochavaTrackData {
					private string appVersion;
					/// <summary>
					/// Assigned by the constructor, so a constructed instance always has a
					/// device-id object and is not null here.
					/// </summary>
					private KochavaDeviceIds deviceIds;
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					public KochavaTrackData(Foundation.Vpn.Sdk.IProductInstance e) {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
						// e is used directly with no null check, so passing null throws at this
						// line.
						AppVersion = e.Version.ToString();
						// The value is copied at construction time, so later changes to the
						// product instance's hash do not reach this object.
						DeviceIds = new KochavaDeviceIds(){Custom = e.DeviceHash.Value};
					}
					
					[System.Runtime.Serialization.DataMemberAttribute(Name = "app_version")]
					public string AppVersion {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return appVersion;
						}
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						set {
							appVersion = value;
						}
					}
					
					[System.Runtime.Serialization.DataMemberAttribute(Name = "device_ids")]
					public KochavaDeviceIds DeviceIds {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return deviceIds;
						}
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						set {
							deviceIds = value;
						}
					}
				}
			}
		}
	}
}
