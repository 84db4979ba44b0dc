/*
 * Holds the device identifier for a track request: DataContract serialization writes the Custom
 * value under the JSON key "custom". KochavaTrackData creates an instance and sets Custom from the
 * product instance's device hash.
 */
namespace Velbelor {
	namespace Windows {
		namespace Services {
			namespace Kochava {
				using System.Runtime.Serialization;

				[System.Runtime.Serialization.DataContractAttribute]
				internal sealed class KochavaDeviceIds {
					/// <summary>
					/// Backing field for Custom; it stays null until a value is assigned.
					/// </summary>
					private string custom;
					
					[System.Runtime.Serialization.DataMemberAttribute(Name = "custom")]
					public string Custom {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return custom;
						}
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						set {
							custom = value;
						}
					}
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					public KochavaDeviceIds() {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
					}
				}
			}
		}
	}
}
