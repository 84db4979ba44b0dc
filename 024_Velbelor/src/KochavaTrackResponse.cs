/*
 * Holds the reply to a track request. Only the integer "success" member is mapped, and
 * KochavaService counts a send as done only when it equals 1.
 */
namespace Velbelor {
	namespace Windows {
		namespace Services {
			namespace Kochava {
				using System.Runtime.Serialization;

				[System.Runtime.Serialization.DataContractAttribute]
				internal sealed class KochavaTrackResponse {
					/// <summary>
					/// Starts at 0 and stays 0 if nothing sets it. KochavaService counts 0 as a
					/// failure, so {"success":1} gives true while {"success":2} gives false.
					/// </summary>
					private int success;
					
					[System.Runtime.Serialization.DataMemberAttribute(Name = "success")]
					public int Success {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return success;
						}
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						set {
							success = value;
						}
					}
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					public KochavaTrackResponse() {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
					}
				}
			}
		}
	}
}
