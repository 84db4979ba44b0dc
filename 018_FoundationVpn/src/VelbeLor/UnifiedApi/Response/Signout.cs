/*
 * Builds the Protocol Buffers file descriptor for the Signout response message once and sets up an
 * accessor for its only field, ResponseStatus. The embedded base64 text is decoded, and the
 * library links it to the ResponseStatus file descriptor. The library then runs the assigner,
 * which fills the three static fields in order.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Signout {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Signout__Descriptor;
      /// <summary>
      /// Binds the Signout field to the ResponseStatus property on the message and its builder; it
      /// is null until the assigner runs.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signout, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signout.Builder> internal__static_proto_api_response_Signout__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static Signout() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "CiBwcm90by9hcGkvcmVzcG9uc2UvU2lnbm91dC5wcm90bxIScHJvdG8uYXBp",
                "LnJlc3BvbnNlGh5wcm90by9hcGkvUmVzcG9uc2VTdGF0dXMucHJvdG8iPAoH",
                "U2lnbm91dBIxCg5SZXNwb25zZVN0YXR1cxgBIAIoCzIZLnByb3RvLmFwaS5S",
                "ZXNwb25zZVN0YXR1cw=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // Descriptor returns the value set one line earlier, so this order is required.
          internal__static_proto_api_response_Signout__Descriptor = Descriptor.MessageTypes[0];
          // The array holds a single name for the message's single field.
          internal__static_proto_api_response_Signout__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signout, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signout.Builder>(internal__static_proto_api_response_Signout__Descriptor,
                  new string[] { "ResponseStatus", });
          // Returning null supplies no extension registry.
          return null;
        };
        // Reading ResponseStatus.Descriptor makes sure that dependency exists before this file is
        // linked.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// The body is empty, so nothing is added to the registry.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
