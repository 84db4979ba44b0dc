/*
 * Builds the Protocol Buffers file descriptor for the PushToken response message once, and a field
 * accessor table for its single ResponseStatus field. The static constructor turns embedded base64
 * into descriptor bytes. The library builds the descriptor against the ResponseStatus file and
 * then calls the assigner, which stores the results in the static fields.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class PushToken {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_PushToken__Descriptor;
      /// <summary>
      /// Maps the PushToken message's one field to the ResponseStatus property on the message and
      /// its builder; it is null before the assigner runs.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.PushToken, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.PushToken.Builder> internal__static_proto_api_response_PushToken__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static PushToken() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "CiJwcm90by9hcGkvcmVzcG9uc2UvUHVzaFRva2VuLnByb3RvEhJwcm90by5h",
                "cGkucmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90byI+",
                "CglQdXNoVG9rZW4SMQoOUmVzcG9uc2VTdGF0dXMYASACKAsyGS5wcm90by5h",
                "cGkuUmVzcG9uc2VTdGF0dXM="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This depends on descriptor having just been set, because Descriptor returns that
          // field.
          internal__static_proto_api_response_PushToken__Descriptor = Descriptor.MessageTypes[0];
          // There is one name for one field; the array length must match the descriptor's field
          // count.
          internal__static_proto_api_response_PushToken__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.PushToken, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.PushToken.Builder>(internal__static_proto_api_response_PushToken__Descriptor,
                  new string[] { "ResponseStatus", });
          return null;
        };
        // If decoding or building throws here, every later use of this class fails with a
        // TypeInitializationException.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// This does nothing; no extensions are added.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
