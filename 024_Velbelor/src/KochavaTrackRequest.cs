/*
 * Forms the top-level JSON object of a track request. Serialization writes "kochava_app_id" and
 * "action", each computed on every read from a fixed key lookup, and "data", a KochavaTrackData
 * built from the same product instance. KochavaService.CreatePayload builds one of these for each
 * send and serializes it straight to JSON.
 */
namespace Velbelor {
	namespace Windows {
		namespace Services {
			namespace Kochava {
				using Foundation.Vpn.Sdk;
				using System.Runtime.Serialization;

				[System.Runtime.Serialization.DataContractAttribute]
				internal sealed class KochavaTrackRequest {
					private KochavaTrackData data;
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					public KochavaTrackRequest(Foundation.Vpn.Sdk.IProductInstance e) {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
						// Runs before Data is built, so whatever this call does with e happens
						// before KochavaTrackData reads e.
						PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<Foundation.Vpn.Sdk.IProductInstance>(e, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7932));
						Data = new KochavaTrackData(e);
					}
					
					/// <summary>
					/// Has no setter and no backing field, so its value comes from the lookup each
					/// time the serializer reads it and cannot differ from one instance to another.
					/// </summary>
					[System.Runtime.Serialization.DataMemberAttribute(Name = "kochava_app_id")]
					public string KochavaAppId {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(7966);
						}
					}
					
					/// <summary>
					/// Like KochavaAppId, this is read-only and computed on each read, so every
					/// request carries the same value.
					/// </summary>
					[System.Runtime.Serialization.DataMemberAttribute(Name = "action")]
					public string Action {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(8026);
						}
					}
					
					/// <summary>
					/// Set once in the constructor from the same product instance that the call
					/// above received.
					/// </summary>
					[System.Runtime.Serialization.DataMemberAttribute(Name = "data")]
					public KochavaTrackData Data {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return data;
						}
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						set {
							data = value;
						}
					}
				}
			}
		}
	}
}
