/*
 * Builds the Protocol Buffers file descriptor for the SelfPush response message once and supplies
 * accessors for its single ResponseStatus field. The constructor decodes the embedded base64 and
 * links it against the ResponseStatus file. The library then calls the assigner, which records the
 * file descriptor, the first message type and an accessor table.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class SelfPush {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_SelfPush__Descriptor;
      /// <summary>
      /// Resolves the SelfPush field to the ResponseStatus property on the message and its builder;
      /// it is null before the assigner runs.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.SelfPush, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.SelfPush.Builder> internal__static_proto_api_response_SelfPush__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static SelfPush() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "CiFwcm90by9hcGkvcmVzcG9uc2UvU2VsZlB1c2gucHJvdG8SEnByb3RvLmFw",
                "aS5yZXNwb25zZRoecHJvdG8vYXBpL1Jlc3BvbnNlU3RhdHVzLnByb3RvIj0K",
                "CFNlbGZQdXNoEjEKDlJlc3BvbnNlU3RhdHVzGAEgAigLMhkucHJvdG8uYXBp",
                "LlJlc3BvbnNlU3RhdHVz"));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // Descriptor yields the value assigned just above; reversing these lines would read
          // null.
          internal__static_proto_api_response_SelfPush__Descriptor = Descriptor.MessageTypes[0];
          // There is one name for the one field.
          internal__static_proto_api_response_SelfPush__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.SelfPush, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.SelfPush.Builder>(internal__static_proto_api_response_SelfPush__Descriptor,
                  new string[] { "ResponseStatus", });
          // No extension registry is returned for this file.
          return null;
        };
        // Reading ResponseStatus.Descriptor forces that dependency to be built first.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// The body is empty, so the registry stays as it was.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
