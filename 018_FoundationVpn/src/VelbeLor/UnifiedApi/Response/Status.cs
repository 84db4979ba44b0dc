/*
 * Builds the Protocol Buffers file descriptor for the Status response message once, with accessors
 * for ResponseStatus, UserStatus, Token and ClientCache. The static constructor decodes embedded
 * base64 into descriptor bytes. The library links them to the ResponseStatus and UserStatus file
 * descriptors and then runs the assigner. The assigner sets descriptor, takes the first message
 * type and builds the accessor table.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Status {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Status__Descriptor;
      /// <summary>
      /// Maps each of the four Status fields by name onto properties of the message and its
      /// builder; it is null until the assigner has run.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Status, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Status.Builder> internal__static_proto_api_response_Status__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;

      static Status() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Ch9wcm90by9hcGkvcmVzcG9uc2UvU3RhdHVzLnByb3RvEhJwcm90by5hcGku",
                "cmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90bxoacHJv",
                "dG8vYXBpL1VzZXJTdGF0dXMucHJvdG8iiwEKBlN0YXR1cxIxCg5SZXNwb25z",
                "ZVN0YXR1cxgBIAIoCzIZLnByb3RvLmFwaS5SZXNwb25zZVN0YXR1cxIpCgpV",
                "c2VyU3RhdHVzGAIgASgLMhUucHJvdG8uYXBpLlVzZXJTdGF0dXMSDQoFdG9r",
                "ZW4YAyABKAkSFAoMY2xpZW50X2NhY2hlGAQgASgJ"));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // Descriptor reads the field assigned just above, so these two lines must stay in this
          // order.
          internal__static_proto_api_response_Status__Descriptor = Descriptor.MessageTypes[0];
          // Names pair with fields by position, so ClientCache is bound at index 3. The array
          // length must equal the field count.
          internal__static_proto_api_response_Status__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Status, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Status.Builder>(internal__static_proto_api_response_Status__Descriptor,
                  new string[] { "ResponseStatus", "UserStatus", "Token", "ClientCache", });
          return null;
        };
        // Touching both Descriptor properties runs their static constructors, so the dependencies
        // are built before this link step.
        pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
            new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.UserStatus.Descriptor,
            }, assigner);
      }
      #endregion
      
      /// <summary>
      /// The body is empty, so the registry is left unchanged.
      /// </summary>
      public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
      }
    }
    
  }
}
