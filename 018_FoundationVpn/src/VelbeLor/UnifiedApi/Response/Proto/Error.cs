/*
 * Builds the descriptor for the Error response message and its field accessor table, which maps
 * its single field to ResponseStatus. The static constructor decodes the base64 bytes, then builds
 * the FileDescriptor against ResponseStatus.Descriptor, so the ResponseStatus file is initialized
 * first. The assigner delegate then stores the root and message 0, filling both static fields.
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
  public static class Error {
    #region Static variables
    /// <summary>
    /// Descriptor of Error, message 0 of the file; null until the assigner runs.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_Error__Descriptor;
    /// <summary>
    /// Pairs the one Error field with the ResponseStatus property.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Error, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Error.Builder> internal__static_proto_api_response_Error__FieldAccessorTable;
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
    
    static Error() {
      // Serialized file descriptor as base64; it must stay in step with the property name and
      // dependency used below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5wcm90by9hcGkvcmVzcG9uc2UvRXJyb3IucHJvdG8SEnByb3RvLmFwaS5y",
            "ZXNwb25zZRoecHJvdG8vYXBpL1Jlc3BvbnNlU3RhdHVzLnByb3RvIjoKBUVy",
            "cm9yEjEKDlJlc3BvbnNlU3RhdHVzGAEgAigLMhkucHJvdG8uYXBpLlJlc3Bv",
            "bnNlU3RhdHVz"));
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Works only because descriptor was stored on the previous line.
        internal__static_proto_api_response_Error__Descriptor = Descriptor.MessageTypes[0];
        internal__static_proto_api_response_Error__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Error, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Error.Builder>(internal__static_proto_api_response_Error__Descriptor,
                new string[] { "ResponseStatus", });
        // Null means no extension registry is supplied.
        return null;
      };
      // Reading ResponseStatus.Descriptor initializes that class before this file is built. The
      // array must match the serialized dependency list, or building fails.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
