/*
 * Builds and exposes the protocol buffer schema for the ConfigAndroid message, its nested
 * AdsConfig message and AdAction, which is nested inside AdsConfig. The static constructor decodes
 * a Base64 blob into a serialized file descriptor and hands it to InternalBuildGeneratedFileFrom
 * together with an assigner callback. The callback stores the root descriptor, then walks
 * MessageTypes and NestedTypes by index to fill each message descriptor and its field accessor
 * table. These static fields are the state that the matching message and builder classes read when
 * they use reflection-style field access.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  
  /// <summary>
  /// Static holder for descriptor state. The static constructor runs before any member is first
  /// used, so every field below is filled before callers can read it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ConfigAndroid {
  
    #region Static variables
    /// <summary>
    /// Descriptor of the top-level message, taken from MessageTypes[0] inside the assigner.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__Descriptor;
    /// <summary>
    /// Pairs the descriptor's fields with the named properties of the message and builder, which
    /// lets generic code read and set fields by descriptor.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid, global::Foundation.UnifiedApi.Response.ConfigAndroid.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__FieldAccessorTable;
    /// <summary>
    /// Descriptor of the first type nested in ConfigAndroid, paired with the accessor table on the
    /// next line.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig, global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__FieldAccessorTable;
    /// <summary>
    /// Descriptor nested one level deeper, the first nested type of AdsConfig.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig_AdAction__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction, global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig_AdAction__FieldAccessorTable;
    #endregion
    #region Extensions
    /// <summary>
    /// The body is empty because this schema declares no extensions, so the registry passed in
    /// comes back unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    /// <summary>
    /// Stays null until the assigner callback runs during the static constructor.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// Returns the field set by the assigner, so it is filled once the static constructor has
    /// finished.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return descriptor; }
    }
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ConfigAndroid() {
      // The pieces are joined and then decoded as one string, so a single Base64 string may span
      // piece boundaries. Changing any piece changes the parsed schema. If the text is malformed,
      // FromBase64String throws FormatException, and the type then fails to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJVbmlmaWVkQXBpL1Byb3RvL0NvbmZpZy5BbmRyb2lkLnByb3RvEh1Gb3Vu",
            "ZGF0aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2UiowMKDUNvbmZpZ0FuZHJvaWQS",
            "QAoAEjwuRm91bmRhdGlvbi5VbmlmaWVkQXBpLlJlc3BvbnNlLkNvbmZpZ0Fu",
            "ZHJvaWQuQWRzQ29uZmlnGoECCghBZHNDb25maWcSQAoGYWRfaWNvGAEgASgJ",
            "OjBodHRwOi8vc3RhdGljLnRzZWN1cml0eXNlcnZlcnMuY29tL2ltZy9pY29u",
            "X2Fkcy5wbmcSXAoLb25fbGF1bmNoZWQYAiABKAsySC5Gb3VuZGF0aW9uLlVu",
            "aWZpZWRBcGkuUmVzcG9uc2UuQ29uZmlnQW5kcm9pZC5BZHNDb25maWcuQWRB",
            "Y3Rpb24SXAoLb25fZGlzY29ubmVjdBgDIAEoCzJILkZvdW5kYXRpb24uVW5p",
            "ZmllZEFwaS5SZXNwb25zZS5Db25maWdBbmRyb2lkLkFkc0NvbmZpZy5BZEFj",
            "dGlvbhphCghBZEFjdGlvbhJWCghhY3Rpb25faWQYASABKA46FUFDVElPTl9V",
            "Tkhvb2tlck9yQXBwGhYKCWNvbm5lY3RlZBIJCgV1bnNldBABQhQKEmNvbS5m",
            "Ymxhbmsud25kLnByb3RvSocbCgYSBAAAGQEKCAoBAhIDAgAaCggKAQgSAwQA",
            "axIOCgIICxIDBABrEgwKBAgBEgQGADABEiEKAgQAEgMIACcaFSAqKiogIENv",
            "bmZpZ0FuZHJvaWQgICoqKioKEAoCBAASBAksADAKCAoBCBIDCQBICgYKAQwS",
            "AwkASQoKCgMECQESAwogAAoXCgZDb25maWcSBQsEFgcKCwoFNgIBwwgJCwoP",
            "CggGAAECAQIBDggHAJUBQACVAQEKOQoFNgIBwwgKEikgQ29uZmlnIGZvciBh",
            "bmRyb2lkIGNsaWVudCBVSSBhbmQgZnVuY3Rpb25hbGl0eQoaCggF0wj/nd4B",
            "EgwKAwYCARIBDAohCgoF0wj/nd4BEgYMCxgOCh4KCAV+wuwH/9zeAQISDAws",
            "LQoJCApOoLCRBxiAJAoKCQoFBn7sh4kNEgYOEzAZChIKC0yS58iyAhAAEgk5",
            "jlCyxoGhwgMVEhsKDQX421b4EKKz7eMBAgJUVhIKjLLCiQ0CAQITCh0KGwXD",
            "/icSk8rCowKEm4jnCJDkoEztrQg7S2/QAQITChsKFgXD/icS4cLaaOSpgisc",
            "qeU6HoK4J7IBAhIKDgoI+MjpqJ4BwPSBAQIBEhYKCwX4wnISyIjH0ArDFuMx",
            "AgFCDgoKAAEA/AizpsIDwMc4EiAKBAYAAQESAgEIChAKBgYAAQMA/ARVCggK",
            "AAH8BFUBChUKDQYAAQMA/ARVAP0EVQDkAgASdgoEBgAAAQQSBBExGQEaaioq",
            "KiAGYXNwZWN0IHJhdGlvcyBvZiB0aGUgc2NyZWVuIGZvciBhbmRyb2lkKioq",
            "KgoyCgoKAgwSBBExIQkiJCoqKiB0aGlzIGlzIGFzcGVjdCB0aGUgZGV2aWNl",
            "IHNjcmVlbioqKgoJCgMEAQASAhIKCgwKBAQAAgASBBMABBYKDAoFBAACAAUS",
            "AxMABgsKDAoFBAACAAESAxMMFwoMCgUEAAIAAxIDExoVChAKBQQAAggAEgcU",
            "AlUUOgoPCggEAAIACKMIAAAAAAAAAAAKDwoCBAISBSECIwMKCgoDBAACEgMi",
            "AigKDAoEBAIKARIEJQAlLAoMCgUECgEBARICJQEKCgsEBAICABIDJgQUCgwK",
            "BAQCAgUSBCYEKgYKDAoFBAICABIDJgQPCgwKBAQCAgESAycEEwoMCgUEAgIB",
            "BRIDJwQJCgwKBAQCAgESAycKDgoMCgQEAgIDEgMnERIKDAoEBAICAhIDKAQY",
            "Cg0KBQQCAgIEEgQoBCcTCgwKBQQCAgIGEgMoBAwKDAoFBAICAgESAygNEwoM",
            "CgUEAgICAxIDKBYXCgwKBAQCAgMSAyQEEwoNCgUEAgIDBBIEJAQoGAoMCgUE",
            "AgIDBhIDJAQICgwKBQQCAgMBEgMkCQ4KDAoFBAICAwMSAyQREgoMCgQEAgIE",
            "EgMmBBwKDQoFBAICBAQSBCYEJBMKDAoFBAICBAYSAyYEEAoMCgUEAgIEARID",
            "JhEXCgwKBQQCAgQDEgMmGhsKDAoEBAIKAhIEKQArAwoMCgUECgICARIDKQcS",
            "CgwKBQQKAgIAEgMqBBkKDQoGBAoCAgAEEgQqBCkKCgwKBQQKAgIAAhIDKgoU",
            "CgwKBQQKAgIAARIDKxcbCgwKBQQKAgICEgMsBBEKDQoGBAoCAgIEEgQsBCsD",
            "MgAB"));
      // Receives the built root descriptor. It assigns descriptor first, because every line after
      // it reads the Descriptor property.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Index 0 assumes ConfigAndroid is the first message in the parsed schema, so adding a
        // message ahead of it would shift this lookup.
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__Descriptor = Descriptor.MessageTypes[0];
        // Each name is matched with the field at the same position in the descriptor. The single
        // entry here corresponds to the message's one field, so the count and order of names must
        // follow the schema's field order.
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid, global::Foundation.UnifiedApi.Response.ConfigAndroid.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__Descriptor,
                new string[] { "AdsConfig", });
        // AdsConfig is looked up as the first nested type of ConfigAndroid, not as a top-level
        // message.
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__Descriptor = internal__static_Foundation_UnifiedApi_Response_ConfigAndroid__Descriptor.NestedTypes[0];
        // Three names for the three AdsConfig fields, in schema order: AdIcon, OnLaunched and
        // OnDisconnect.
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig, global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__Descriptor,
                new string[] { "AdIcon", "OnLaunched", "OnDisconnect", });
        // AdAction sits inside AdsConfig, so the lookup chains from the AdsConfig descriptor
        // filled two steps earlier. That is why the order of these assignments matters.
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig_AdAction__Descriptor = internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig__Descriptor.NestedTypes[0];
        internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig_AdAction__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction, global::Foundation.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigAndroid_AdsConfig_AdAction__Descriptor,
                new string[] { "ActionId", });
        // Returns no extension registry, which matches the empty RegisterAllExtensions above.
        return null;
      };
      // The empty dependency array means the schema is built only from its own bytes, with no
      // other file descriptors to resolve.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
}

#endregion Designer generated code
