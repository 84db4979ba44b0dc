/*
 * Builds the Protocol Buffers file descriptor for the RestorePurchase response message once and
 * creates a field accessor table for ResponseStatus and UserStatus. The embedded base64 text is
 * decoded into descriptor bytes. The library builds those bytes against the ResponseStatus and
 * UserStatus file descriptors, then runs the assigner. The assigner stores the file descriptor,
 * the message descriptor and the accessor table.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class RestorePurchase {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_RestorePurchase__Descriptor;
      /// <summary>
      /// Ties RestorePurchase fields by name to properties on the message and builder; it is null
      /// until the assigner completes.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePurchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePurchase.Builder> internal__static_proto_api_response_RestorePurchase__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      /// <summary>
      /// This backing field is read through Descriptor, including from inside the assigner.
      /// </summary>
      private static pbd::FileDescriptor descriptor;

      static RestorePurchase() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Cihwcm90by9hcGkvcmVzcG9uc2UvUmVzdG9yZVB1cmNoYXNlLnByb3RvEhJw",
                "cm90by5hcGkucmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5w",
                "cm90bxoacHJvdG8vYXBpL1VzZXJTdGF0dXMucHJvdG8ibwoPUmVzdG9yZVB1",
                "cmNoYXNlEjEKDlJlc3BvbnNlU3RhdHVzGAEgAigLMhkucHJvdG8uYXBpLlJl",
                "c3BvbnNlU3RhdHVzEikKClVzZXJTdGF0dXMYAiABKAsyFS5wcm90by5hcGku",
                "VXNlclN0YXR1cw=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This must follow the line above, because Descriptor returns the field just set.
          internal__static_proto_api_response_RestorePurchase__Descriptor = Descriptor.MessageTypes[0];
          // Names are paired with fields by index, so index 0 is ResponseStatus and index 1 is
          // UserStatus.
          internal__static_proto_api_response_RestorePurchase__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePurchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.RestorePurchase.Builder>(internal__static_proto_api_response_RestorePurchase__Descriptor,
                  new string[] { "ResponseStatus", "UserStatus", });
          return null;
        };
        // Both Descriptor reads trigger their classes' static constructors, so the dependencies
        // are ready before this build. A failure surfaces later as a TypeInitializationException.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// The body is empty, so nothing is registered.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
