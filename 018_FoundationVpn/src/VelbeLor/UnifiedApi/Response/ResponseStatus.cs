/*
 * Builds the Protocol Buffers descriptor for the shared ResponseStatus message once, with
 * accessors for Success, ErrorCode, ErrorMessage and Debug. Its dependency array is empty, so it
 * is built from its own bytes alone. Every other file in this document passes this class's
 * Descriptor as a dependency, so their construction triggers this constructor first.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class ResponseStatus {
      #region Static variables
      /// <summary>
      /// Maps the four ResponseStatus message fields to properties on the message and builder; it
      /// is null until the assigner runs.
      /// </summary>
      internal static pbd::MessageDescriptor internal__static_proto_api_ResponseStatus__Descriptor;
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ResponseStatus, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ResponseStatus.Builder> internal__static_proto_api_ResponseStatus__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static ResponseStatus() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Ch5wcm90by9hcGkvUmVzcG9uc2VTdGF0dXMucHJvdG8SCXByb3RvLmFwaSJb",
                "Cg5SZXNwb25zZVN0YXR1cxIPCgdzdWNjZXNzGAEgAigIEhIKCmVycm9yX2Nv",
                "ZGUYAiABKA0SFQoNZXJyb3JfbWVzc2FnZRgDIAEoCRINCgVkZWJ1ZxgEIAEo",
                "CQ=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // Descriptor returns the field set on the line above, so the order of these two lines
          // matters.
          internal__static_proto_api_ResponseStatus__Descriptor = Descriptor.MessageTypes[0];
          // Names follow field order: Success is bound at index 0 and Debug at index 3.
          internal__static_proto_api_ResponseStatus__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ResponseStatus, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ResponseStatus.Builder>(internal__static_proto_api_ResponseStatus__Descriptor,
                  new string[] { "Success", "ErrorCode", "ErrorMessage", "Debug", });
          return null;
        };
        // The array is empty because this file links against no other descriptor.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            }, assigner);
      }
      #endregion

      /// <summary>
      /// No extensions are registered; the registry is left as it is.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
