/*
 * Builds the Protocol Buffers file descriptor for the RestorePassword response message once and
 * prepares accessors for its only field, ResponseStatus. The static constructor decodes the
 * embedded base64 descriptor and asks the library to link it to the ResponseStatus file. The
 * library hands the result to the assigner, which sets descriptor, the message descriptor and the
 * accessor table, in that order.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class RestorePassword {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_RestorePassword__Descriptor;
      /// <summary>
      /// Binds the RestorePassword field to the ResponseStatus property on the message and its
      /// builder. Before the assigner runs it holds null.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePassword, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePassword.Builder> internal__static_proto_api_response_RestorePassword__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static RestorePassword() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Cihwcm90by9hcGkvcmVzcG9uc2UvUmVzdG9yZVBhc3N3b3JkLnByb3RvEhJw",
                "cm90by5hcGkucmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5w",
                "cm90byJECg9SZXN0b3JlUGFzc3dvcmQSMQoOUmVzcG9uc2VTdGF0dXMYASAC",
                "KAsyGS5wcm90by5hcGkuUmVzcG9uc2VTdGF0dXM="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This reads Descriptor, so it relies on descriptor having been stored first.
          internal__static_proto_api_response_RestorePassword__Descriptor = Descriptor.MessageTypes[0];
          // The single name lines up with the message's single field; a length mismatch would
          // break the table.
          internal__static_proto_api_response_RestorePassword__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePassword, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePassword.Builder>(internal__static_proto_api_response_RestorePassword__Descriptor,
                  new string[] { "ResponseStatus", });
          // Returning null means no extension registry is supplied for this file.
          return null;
        };
        // Reading ResponseStatus.Descriptor runs that class's static constructor, so the
        // dependency is built before linking.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// There is nothing to add, so this leaves the registry unchanged.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
