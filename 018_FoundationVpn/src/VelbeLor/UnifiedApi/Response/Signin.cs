/*
 * Builds the Protocol Buffers file descriptor for the Signin response message once and prepares
 * accessors for ResponseStatus, UserStatus and Token. The static constructor decodes the embedded
 * base64 into descriptor bytes. The library links those bytes to the ResponseStatus and UserStatus
 * file descriptors, then invokes the assigner. The assigner sets descriptor before deriving the
 * message descriptor and the accessor table from it.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Signin {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Signin__Descriptor;
      /// <summary>
      /// Maps Signin fields by name onto properties of the message and its builder; it holds null
      /// until the assigner finishes.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signin, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signin.Builder> internal__static_proto_api_response_Signin__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static Signin() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Ch9wcm90by9hcGkvcmVzcG9uc2UvU2lnbmluLnByb3RvEhJwcm90by5hcGku",
                "cmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90bxoacHJv",
                "dG8vYXBpL1VzZXJTdGF0dXMucHJvdG8idQoGU2lnbmluEjEKDlJlc3BvbnNl",
                "U3RhdHVzGAEgAigLMhkucHJvdG8uYXBpLlJlc3BvbnNlU3RhdHVzEikKClVz",
                "ZXJTdGF0dXMYAiABKAsyFS5wcm90by5hcGkuVXNlclN0YXR1cxINCgV0b2tl",
                "bhgDIAEoCQ=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This reads Descriptor, so it must come after descriptor is assigned.
          internal__static_proto_api_response_Signin__Descriptor = Descriptor.MessageTypes[0];
          // Positions follow field order, so Token is bound at index 2. Adding a field means
          // adding a name at the matching index.
          internal__static_proto_api_response_Signin__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signin, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signin.Builder>(internal__static_proto_api_response_Signin__Descriptor,
                  new string[] { "ResponseStatus", "UserStatus", "Token", });
          return null;
        };
        // Both Descriptor reads run their static constructors beforehand, so the dependencies are
        // already built when linking starts.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// Empty: the registry gains no entries.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
