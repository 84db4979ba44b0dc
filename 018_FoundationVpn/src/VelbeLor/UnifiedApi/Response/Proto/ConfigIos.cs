/*
 * Builds the descriptor for the ConfigIos response message and its nested AdPlace message, with
 * one field accessor table for each. The static constructor decodes the base64 bytes and builds a
 * FileDescriptor that has no dependencies. The assigner delegate then stores the root, takes
 * message 0 and that message's first nested type, and pairs each with its property names by
 * position. Config lists this Descriptor among its dependencies, so this class is initialized
 * first whenever Config is.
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
  public static class ConfigIos {
    #region Static variables
    /// <summary>
    /// Descriptor of ConfigIos, message 0 of the file; null until the assigner runs.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigIos__Descriptor;
    /// <summary>
    /// Pairs seven ConfigIos fields with properties by position: MixpanelEnabled first,
    /// AdShowAfterRating seventh.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Builder> internal__static_proto_api_response_ConfigIos__FieldAccessorTable;
    /// <summary>
    /// Descriptor of AdPlace, the first message nested inside ConfigIos.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigIos_AdPlace__Descriptor;
    /// <summary>
    /// Pairs four AdPlace fields with Place, IntervalTime, IntervalCount and PrePopup, in that
    /// order.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder> internal__static_proto_api_response_ConfigIos_AdPlace__FieldAccessorTable;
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
    /// Reading this from outside runs the static constructor first if needed.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static ConfigIos() {
      // Serialized file descriptor as base64; the names and indexes in the assigner are matched
      // against these bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJwcm90by9hcGkvcmVzcG9uc2UvQ29uZmlnSW9zLnByb3RvEhJwcm90by5h",
            "cGkucmVzcG9uc2UilgQKCUNvbmZpZ0lvcxIeChBtaXhwYW5lbF9lbmFibGVk",
            "GAEgASgIOgR0cnVlEiQKFmNvbm5lY3Rpb25fZGlhZ25vc3RpY3MYAiABKAg6",
            "BHRydWUSOgoKYWRfdmVuZG9ycxgDIAMoDjImLnByb3RvLmFwaS5yZXNwb25z",
            "ZS5Db25maWdJb3MuQWRWZW5kb3ISOAoJYWRfcGxhY2VzGAQgAygLMiUucHJv",
            "dG8uYXBpLnJlc3BvbnNlLkNvbmZpZ0lvcy5BZFBsYWNlEhYKCmFkX3RpbWVv",
            "dXQYBSABKA06AjEwEhwKEGFkX2FjY291bnRfZmxhZ3MYBiABKA06AjEwEiIK",
            "FGFkX3Nob3dfYWZ0ZXJfcmF0aW5nGAcgASgIOgR0cnVlGsUBCgdBZFBsYWNl",
            "EjoKBXBsYWNlGAEgAigOMisucHJvdG8uYXBpLnJlc3BvbnNlLkNvbmZpZ0lv",
            "cy5BZFBsYWNlLlBsYWNlEhgKDWludGVydmFsX3RpbWUYAiABKA06ATASGQoO",
            "aW50ZXJ2YWxfY291bnQYAyABKA06ATASGAoJcHJlX3BvcHVwGAQgASgIOgVm",
            "YWxzZSIvCgVQbGFjZRIKCgZWUE5fT04QARILCgdWUE5fT0ZGEAISDQoJVkxf",
            "QkFOTkVSEAMiKwoIQWRWZW5kb3ISCQoFQURNT0IQARIGCgJGQhACEgwKCEFE",
            "Q09MT05ZEAM="));
      // The library calls this once with the built root; it is the only place where the static
      // fields are set.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Works only because descriptor was stored on the previous line.
        internal__static_proto_api_response_ConfigIos__Descriptor = Descriptor.MessageTypes[0];
        internal__static_proto_api_response_ConfigIos__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Builder>(internal__static_proto_api_response_ConfigIos__Descriptor,
                new string[] { "MixpanelEnabled", "ConnectionDiagnostics", "AdVendors", "AdPlaces", "AdTimeout", "AdAccountFlags", "AdShowAfterRating", });
        // Looked up through the ConfigIos descriptor, so this line must stay after the one that
        // sets it.
        internal__static_proto_api_response_ConfigIos_AdPlace__Descriptor = internal__static_proto_api_response_ConfigIos__Descriptor.NestedTypes[0];
        internal__static_proto_api_response_ConfigIos_AdPlace__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigIos.Types.AdPlace.Builder>(internal__static_proto_api_response_ConfigIos_AdPlace__Descriptor,
                new string[] { "Place", "IntervalTime", "IntervalCount", "PrePopup", });
        // Null means no extension registry is supplied.
        return null;
      };
      // The empty dependency array means initializing this class does not initialize any other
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
