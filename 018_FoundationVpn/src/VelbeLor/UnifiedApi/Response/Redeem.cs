/*
 * Builds the Protocol Buffers file descriptor for the Redeem response message once and records
 * accessors for its ResponseStatus and UserStatus fields. The base64 text becomes descriptor
 * bytes, and the library links them to the ResponseStatus and UserStatus file descriptors. The
 * library then runs the assigner, which sets descriptor first and only then reads it to fill the
 * other two fields.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Redeem {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Redeem__Descriptor;
      /// <summary>
      /// Resolves Redeem field access by name onto the message and builder properties; it remains
      /// null until the assigner has run.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Redeem, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Redeem.Builder> internal__static_proto_api_response_Redeem__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static Redeem() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Ch9wcm90by9hcGkvcmVzcG9uc2UvUmVkZWVtLnByb3RvEhJwcm90by5hcGku",
                "cmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90bxoacHJv",
                "dG8vYXBpL1VzZXJTdGF0dXMucHJvdG8iZgoGUmVkZWVtEjEKDlJlc3BvbnNl",
                "U3RhdHVzGAEgAigLMhkucHJvdG8uYXBpLlJlc3BvbnNlU3RhdHVzEikKClVz",
                "ZXJTdGF0dXMYAiABKAsyFS5wcm90by5hcGkuVXNlclN0YXR1cw=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // Descriptor is read back here, so this line has to follow the assignment to descriptor.
          internal__static_proto_api_response_Redeem__Descriptor = Descriptor.MessageTypes[0];
          // These are in field order: position 0 binds ResponseStatus and position 1 binds
          // UserStatus.
          internal__static_proto_api_response_Redeem__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Redeem, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Redeem.Builder>(internal__static_proto_api_response_Redeem__Descriptor,
                  new string[] { "ResponseStatus", "UserStatus", });
          return null;
        };
        // Touching both Descriptor properties forces their static constructors to run before
        // linking, so the dependencies are never null here.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// The body is empty, so the registry is not touched.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
