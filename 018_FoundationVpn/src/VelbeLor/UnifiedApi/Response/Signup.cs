/*
 * Builds the Protocol Buffers file descriptor for the Signup response message once and creates
 * accessors for ResponseStatus, UserStatus and Token, the same property names Signin uses. The
 * static constructor decodes the base64 descriptor bytes. The library links them to the
 * ResponseStatus and UserStatus file descriptors and then calls the assigner, which stores the
 * results in the static fields.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Signup {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Signup__Descriptor;
      /// <summary>
      /// Ties Signup fields to the like-named properties on the message and builder; it is null
      /// before the assigner runs.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signup.Builder> internal__static_proto_api_response_Signup__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static Signup() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Ch9wcm90by9hcGkvcmVzcG9uc2UvU2lnbnVwLnByb3RvEhJwcm90by5hcGku",
                "cmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90bxoacHJv",
                "dG8vYXBpL1VzZXJTdGF0dXMucHJvdG8idQoGU2lnbnVwEjEKDlJlc3BvbnNl",
                "U3RhdHVzGAEgAigLMhkucHJvdG8uYXBpLlJlc3BvbnNlU3RhdHVzEikKClVz",
                "ZXJTdGF0dXMYAiABKAsyFS5wcm90by5hcGkuVXNlclN0YXR1cxINCgV0b2tl",
                "bhgDIAEoCQ=="));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This relies on descriptor being set first, because it reads the Descriptor property.
          internal__static_proto_api_response_Signup__Descriptor = Descriptor.MessageTypes[0];
          // Names map to fields by index: ResponseStatus is 0, UserStatus is 1 and Token is 2.
          internal__static_proto_api_response_Signup__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Signup.Builder>(internal__static_proto_api_response_Signup__Descriptor,
                  new string[] { "ResponseStatus", "UserStatus", "Token", });
          return null;
        };
        // Reading both Descriptor properties builds those dependencies first. An exception here
        // makes later uses of this class throw a TypeInitializationException.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor,
            }, assigner);
      }
      #endregion

      /// <summary>
      /// Nothing is registered, so the registry is unchanged.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }

  }
}
