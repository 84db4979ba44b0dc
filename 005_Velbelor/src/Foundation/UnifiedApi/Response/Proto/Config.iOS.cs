/*
 * Builds the protocol buffer schema for the ConfigIos message and its nested AdPlace type from a
 * Base64 file descriptor, inside the static constructor. InternalBuildGeneratedFileFrom calls the
 * assigner with the root descriptor. The assigner stores it, takes ConfigIos as MessageTypes[0]
 * and AdPlace as that message's NestedTypes[0], and creates one accessor table for each. The
 * message and builder classes use these static fields for reflection-style access to Ad and
 * HomeAdId.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ConfigIos {
  
    #region Static variables
    /// <summary>
    /// Descriptor of the top-level ConfigIos message, filled by the assigner.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigIos__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigIos, global::Foundation.UnifiedApi.Response.ConfigIos.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigIos__FieldAccessorTable;
    /// <summary>
    /// Descriptor of AdPlace, the first type nested inside ConfigIos.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigIos_AdPlace__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigIos_AdPlace__FieldAccessorTable;
    #endregion
    #region Extensions
    /// <summary>
    /// Left empty because this schema declares no extensions, so the registry is not changed.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    /// <summary>
    /// Stays null until the assigner runs during the static constructor.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    public static pbd::FileDescriptor Descriptor {
      [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return descriptor; }
    }
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ConfigIos() {
      // The pieces are joined and then decoded as one Base64 string. FromBase64String ignores
      // whitespace but throws FormatException on any other invalid character or bad length, and
      // the type then fails to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJVbmlmaWVkQXBpL1Byb3RvL0NvbmZpZy5pT1MucHJvdG8SHUZvdW5kYXRp",
            "b24uVW5pZmllZEFwaS5SZXNwb25zZSLBAQoJQ29uZmlnSW9zEkMKAmFkGAEg",
            "ASgLMjcuRm91bmRhdGlvbi5VbmlmaWVkQXBpLlJlc3BvbnNlLkNvbmZpZ0lv",
            "cy5BZFBsYWNlEksKCmhvbWVfYWRfaWQYAiABKAk6LWNhLWFwcC1wdWItNDk1",
            "ODg4MTQ3NDAyODE5MC80NjgxNTAxNzk4GiMKB0FkUGxhY2USEwoLaW50ZXJz",
            "dGl0aWFsEAASCAoEYmFubmVyEAFCFAoSY29tLmZibGFuay53bmQucHJvdG9K",
            "tRoKBhIEAABNAQoICgECEgMCABoKCAoBCBIDBABrEg4KAggLEgMEAGsSDAoE",
            "CAESBAYAOAESDgoCBAASCAkAPAEKCgoDBAABEgMJCBEKCwoEBAACABIDCgQm",
            "CgwKBQQAAgAEEgMKBAwKDAoFBAACAAUSAwoNEwoMCgUEAAIAARIDChQhCgwK",
            "BQQAAgADEgMKJCUKCwoEBAACARIDCwQ5CgwKBQQAAgEEEgMLBAwKDAoFBAAC",
            "AQUSAwsNEwoMCgUEAAIBARIDCxQzCgwKBQQAAgEDEgMLNjgKCwoCBAESBQ4A",
            "NAEKCgoDBAEEEgMPBBIKDAoEBAEEABIEEAQQFQoMCgUEAQQAARIDEAkQCgoM",
            "CgQEAQIAEgMSBBoKDQoFBAECAAUSBBIEEQsKDAoFBAECAAESAxITFQoMCgUE",
            "AQIAAxIDEhgZCgwKBAQBAgESAxMEGQoNCgUEAQIBBRIEEwQSGgoMCgUEAQIB",
            "ARIDEwoUCgwKBQQBAgEDEgMTFxgKDAoEBAECAhIDFAQZCg8KBwYEAgICBAAS",
            "BBUEFgUKDgoGBAQCAgIFEgQYBBoFCgwKBAQBAgMSAxoEHAoNCgUEAQIDBBIE",
            "GwQdBgoMCgQEAQIEEgMeBC8KDQoFBAECBAQSBB8EIT8KLwoGBAECBAACEgYh",
            "BCNATx8= IGNpID8gaW9zKBERERERERERERERERERERERERERERERERERER",
            "ERERERERERERERERERERERERERERERERERERERERERERERERERFPICoiAgGP",
            "KgwKBAQBAgUSBCUEJwU/Chw= IGFmfeMwIDpzeHtwbPVpOiixICBpOikKPQoF",
            "BAECBhImBCxAHzggIGlvcyhNS1VuaWZpZWRBZDo6TWViVmlld1llcyxNaWRk",
            "bGVCT1dJbmhlcml0KxEREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREREOD4AQo1",
            "CgYEAQICABImBCwmOgEYCg0KBQQBAgIEEgQtBC8rCg4KBgQBAgIAChIELC0vJikyChIaCmFkX2Jhbm5lciAtLS0tLS0tLS0tLS0tLS0tLT4K",
            "JQoCBAISBTcATQEKCgoDBAIBEgM4BCYKDAoEBAIBBBIEOAQ3BgoMCgQEAgEFEgM4BA8KDAoEBAIBARIDOBAYCgwKBAQCAQMSAzggGkatZAEK",
            "DAoEBAIBCBIEOCA6A7g+QgoQCggEAgEI3kcEwEX4QGoBcgEKEwoNBAIBCNK1NgTSfuQkATgBEqUBCgkKATASBDgwOzYKOFRoZW4gaGFuZGxl",
            "IGl0IGxpa2Ugb25lIG9mIHRob3NlIGNpdmVzIC0gQXMgeW91IHJlYWQgZWFybGllciwgeW91IHNob3VsZCBhbHdheXMgdGhpbmsgYWhlYWQu",
            "IFNvbWV0aW1lcyBhIHRvb2wgd2lsbCBoYXZlIHNpZGUgZWZmZWN0cyB0aGF0IG9ubHkgZ2V0IGRpc2NvdmVyZWQgbGF0ZXIuCgsKAwQCAhIE",
            "OgA7AQqsAQoDBAIHEgY7ApsBAQq4GFlvdSBzaG91bGQgYWxzbyBjb25zaWRlciBzb21ldGhpbmcgc2ltaWxhciB3aGVuIG9yZ2FuaXppbmcg",
            "dGhlIHJlZmFjdG9yaW5nIHByb2Nlc3Mgb2YgYSBiaWdnZXIgY29kZSBiYXNlIHRoYXQgd2Fzbid0IGRldmVsb3BlZCBhY2NvcmRpbmcgdG8g",
            "ZnVuY3Rpb25hbCBwcmluY2lwbGVzLCBzeW1ib2wgYnkgc3ltYm9sLgoiCgIEAxIEPgBDAQoKCgMEAwESAz0IEQoKCgIECRIEPwBCARIJCgIE",
            "CBICADoKNgoEBAkCABIDQQQYIikgU2hvdWxkIGluc3RhbGwgYnVzaW5lc3MgbG9naWMgaGVyZQoMCgQEBAIAEgRDBEWBARIICgQDAAD4CiAK",
            "CgwEAwACABITQwwSOgoOBAMCAggSBkMR/QFFARI+CgAKDQQDAgAFEgZDFxxBTG9jaz8KOgoQBAMCAAgQ/QFGQEroAVgBWhoKFQoSBAMC+P0B",
            "EAIgmn8ofzB/OAFaHgoSBAMC+P0BEAYSCoCAgIjoASD//wEQAWIICgQDjgMAEnYKXQoOBAMD+P0BEgZDKEU0fQpQCg8EA/j9ARICAQgKGCpP",
            "PAogYXNwZWN0IHJhdGlvcyBvZiB0aGUgc2NyZWVuIGZvciBpb3MKFT4rFioqKiAgSUQgZm9yIGFkIHR5cGUgKioqKgotCgQEAwICEgZIAE0B",
            "CilBIEFkbW9iIEFkVW5pdCBJRCh0YWJsZSBhZGRlZCBpbiAxMTUuNCBvKQ=="));
      // Assigns descriptor first, because the Descriptor property used on the next lines only
      // returns that field.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Assumes ConfigIos is the first message in the parsed schema.
        internal__static_Foundation_UnifiedApi_Response_ConfigIos__Descriptor = Descriptor.MessageTypes[0];
        // Two names for the two ConfigIos fields, Ad and HomeAdId. Each name is matched by
        // position with the descriptor's fields, so the order must follow the schema.
        internal__static_Foundation_UnifiedApi_Response_ConfigIos__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigIos, global::Foundation.UnifiedApi.Response.ConfigIos.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigIos__Descriptor,
                new string[] { "Ad", "HomeAdId", });
        // AdPlace is found through the ConfigIos descriptor, so this line depends on the
        // assignment two steps above.
        internal__static_Foundation_UnifiedApi_Response_ConfigIos_AdPlace__Descriptor = internal__static_Foundation_UnifiedApi_Response_ConfigIos__Descriptor.NestedTypes[0];
        // The names Interstitial and Banner are paired with AdPlace's descriptor entries in order,
        // and the count has to match that descriptor.
        internal__static_Foundation_UnifiedApi_Response_ConfigIos_AdPlace__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace, global::Foundation.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigIos_AdPlace__Descriptor,
                new string[] { "Interstitial", "Banner", });
        // Returns no extension registry, which is consistent with the empty RegisterAllExtensions.
        return null;
      };
      // The empty dependency array means the bytes must describe every type they reference
      // themselves.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
}

#endregion Designer generated code
