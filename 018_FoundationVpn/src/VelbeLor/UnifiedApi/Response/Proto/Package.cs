/*
 * Builds the descriptor for the Package message and its field accessor table, pairing its fields
 * with Id, IsActive and ExpirationDate. The static constructor decodes the base64 bytes and builds
 * a FileDescriptor with no dependencies. The assigner delegate stores the root and message 0,
 * which are the only values the static fields receive. Unlike the Config classes, the static field
 * names here carry proto_api_Package, without a response segment.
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
  public static class Package {
    #region Static variables
    /// <summary>
    /// Descriptor of Package, message 0 of the file; null until the assigner runs.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_Package__Descriptor;
    /// <summary>
    /// Pairs three Package fields with properties by position, so the second field is IsActive.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Builder> internal__static_proto_api_Package__FieldAccessorTable;
    #endregion
    #region Extensions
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
    
    static Package() {
      // Serialized file descriptor as base64; the name order below is matched against it.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Chdwcm90by9hcGkvUGFja2FnZS5wcm90bxIJcHJvdG8uYXBpIsUBCgdQYWNr",
            "YWdlEiEKAmlkGAEgAigOMhUucHJvdG8uYXBpLlBhY2thZ2UuSWQSEQoJaXNf",
            "YWN0aXZlGAIgASgIEhcKD2V4cGlyYXRpb25fZGF0ZRgDIAEoDSJrCgJJZBIJ",
            "CgVFTElURRABEg0KCURFRElDQVRFRBAKEgkKBVRVUkJPEAsSCQoFVFJJQUwQ",
            "DxIHCgNBRFMQDRIUChBWSVJUVUFMX0xPQ0FUSU9OEAwSFgoSRklWRV9FWFRS",
            "QV9ERVZJQ0VTEBI="));
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Works only because descriptor was stored on the previous line.
        internal__static_proto_api_Package__Descriptor = Descriptor.MessageTypes[0];
        // Adding a field to the message needs its property name inserted here at that field's
        // position.
        internal__static_proto_api_Package__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Package.Builder>(internal__static_proto_api_Package__Descriptor,
                new string[] { "Id", "IsActive", "ExpirationDate", });
        return null;
      };
      // No dependencies are passed, so no other descriptor class is initialized from here.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
