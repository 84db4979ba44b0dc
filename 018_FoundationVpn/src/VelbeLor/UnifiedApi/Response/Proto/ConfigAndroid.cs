/*
 * Builds the descriptor for the ConfigAndroid response message, its nested AdsConfig message, and
 * the AdAction message nested inside AdsConfig, plus one field accessor table for each. The static
 * constructor decodes the base64 bytes and builds the FileDescriptor with an empty dependency
 * list. The assigner delegate then stores the root and walks down from it, so each descriptor is
 * found by indexing into the one stored just before it. Config's static constructor reads
 * Descriptor here, so this class is initialized before Config whenever Config is.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ConfigAndroid {
    #region Static variables
    /// <summary>
    /// Descriptor of ConfigAndroid itself, message 0 of the file; null until the assigner has run.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigAndroid__Descriptor;
    /// <summary>
    /// Pairs the two ConfigAndroid fields with PurchaseFailureUrl and AdsConfig, by position.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Builder> internal__static_proto_api_response_ConfigAndroid__FieldAccessorTable;
    /// <summary>
    /// Descriptor of AdsConfig, found as the first nested type of ConfigAndroid.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigAndroid_AdsConfig__Descriptor;
    /// <summary>
    /// Four names, matched by position, so the third field is exposed under the name Longtitude
    /// exactly as written.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Builder> internal__static_proto_api_response_ConfigAndroid_AdsConfig__FieldAccessorTable;
    /// <summary>
    /// Descriptor of AdAction, two levels down: it is nested in AdsConfig, not directly in
    /// ConfigAndroid.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigAndroid_AdsConfig_AdAction__Descriptor;
    /// <summary>
    /// Pairs the five AdAction fields with PlacementType, Provider, PlacementId, Log and AppList,
    /// in that order.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction.Builder> internal__static_proto_api_response_ConfigAndroid_AdsConfig_AdAction__FieldAccessorTable;
    #endregion
    #region Extensions
    /// <summary>
    /// The body is empty, so calling it leaves the registry unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static field info
    /// <summary>
    /// Reading this from outside runs the static constructor first if needed, so callers receive
    /// the built descriptor.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static ConfigAndroid() {
      // Serialized file descriptor as base64; the nested indexes and name orders below depend on
      // it staying unchanged.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZwcm90by9hcGkvcmVzcG9uc2UvQ29uZmlnQW5kcm9pZC5wcm90bxIScHJv",
            "dG8uYXBpLnJlc3BvbnNlIqAECg1Db25maWdBbmRyb2lkEhoKElB1cmNoYXNl",
            "RmFpbHVyZVVybBgBIAEoCRI/CgphZHNfY29uZmlnGAIgASgLMisucHJvdG8u",
            "YXBpLnJlc3BvbnNlLkNvbmZpZ0FuZHJvaWQuQWRzQ29uZmlnGrEDCglBZHND",
            "b25maWcSFAoMYWRzX2ludGVydmFsGAEgAigNEhAKCGxhdGl0dWRlGAIgAigB",
            "EhIKCmxvbmd0aXR1ZGUYAyACKAESSQoLZXZlbnRzX2xpc3QYBCADKAsyNC5w",
            "cm90by5hcGkucmVzcG9uc2UuQ29uZmlnQW5kcm9pZC5BZHNDb25maWcuQWRB",
            "Y3Rpb24anAIKCEFkQWN0aW9uEloKDnBsYWNlbWVudF90eXBlGAEgAigOMkIu",
            "cHJvdG8uYXBpLnJlc3BvbnNlLkNvbmZpZ0FuZHJvaWQuQWRzQ29uZmlnLkFk",
            "QWN0aW9uLlBsYWNlbWVudFR5cGUSEAoIcHJvdmlkZXIYAyACKA0SFAoMcGxh",
            "Y2VtZW50X2lkGAQgAigJEgsKA2xvZxgFIAIoCRIQCghhcHBfbGlzdBgGIAMo",
            "CSJtCg1QbGFjZW1lbnRUeXBlEg0KCUNPTk5FQ1RFRBAIEhoKFk1BTlVBTF9D",
            "T05ORUNUX0FUVEVNUFQQDRIdChlNQU5VQUxfRElTQ09OTkVDVF9BVFRFTVBU",
            "EA4SEgoOQVBQX0ZPUkVHUk9VTkQQEA=="));
      // The library calls this once with the built root; it is the only place where the static
      // fields are assigned.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Uses Descriptor, which already returns root because the previous line stored it.
        internal__static_proto_api_response_ConfigAndroid__Descriptor = Descriptor.MessageTypes[0];
        internal__static_proto_api_response_ConfigAndroid__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Builder>(internal__static_proto_api_response_ConfigAndroid__Descriptor,
                new string[] { "PurchaseFailureUrl", "AdsConfig", });
        // Must come after the ConfigAndroid descriptor is stored, because AdsConfig is looked up
        // through it.
        internal__static_proto_api_response_ConfigAndroid_AdsConfig__Descriptor = internal__static_proto_api_response_ConfigAndroid__Descriptor.NestedTypes[0];
        internal__static_proto_api_response_ConfigAndroid_AdsConfig__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Builder>(internal__static_proto_api_response_ConfigAndroid_AdsConfig__Descriptor,
                new string[] { "AdsInterval", "Latitude", "Longtitude", "EventsList", });
        // Must come after the AdsConfig descriptor is stored; index 0 here counts only the
        // messages nested in AdsConfig.
        internal__static_proto_api_response_ConfigAndroid_AdsConfig_AdAction__Descriptor = internal__static_proto_api_response_ConfigAndroid_AdsConfig__Descriptor.NestedTypes[0];
        internal__static_proto_api_response_ConfigAndroid_AdsConfig_AdAction__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigAndroid.Types.AdsConfig.Types.AdAction.Builder>(internal__static_proto_api_response_ConfigAndroid_AdsConfig_AdAction__Descriptor,
                new string[] { "PlacementType", "Provider", "PlacementId", "Log", "AppList", });
        // Null means no extension registry is supplied.
        return null;
      };
      // No dependency descriptors are passed, so initializing this class triggers no other
      // descriptor class.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
