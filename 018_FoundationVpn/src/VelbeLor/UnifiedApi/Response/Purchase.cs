/*
 * Builds the Protocol Buffers file descriptor for the Purchase response message once, along with a
 * field accessor table for ResponseStatus, AlreadyProcessed and UserStatus. The static constructor
 * decodes the embedded descriptor bytes. It passes them, with the ResponseStatus and UserStatus
 * file descriptors, to the library. The library links them and calls back into the assigner, which
 * fills in every static field.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response {
  namespace Proto {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Purchase {
      #region Static variables
      internal static pbd::MessageDescriptor internal__static_proto_api_response_Purchase__Descriptor;
      /// <summary>
      /// Ties each Purchase field to the like-named properties on the message and its builder. It
      /// stays null until the assigner runs.
      /// </summary>
      internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Purchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Purchase.Builder> internal__static_proto_api_response_Purchase__FieldAccessorTable;
      #endregion
      #region Descriptor
      public static pbd::FileDescriptor Descriptor {
        get { return descriptor; }
      }
      private static pbd::FileDescriptor descriptor;
      
      static Purchase() {
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "CiFwcm90by9hcGkvcmVzcG9uc2UvUHVyY2hhc2UucHJvdG8SEnByb3RvLmFw",
                "aS5yZXNwb25zZRoecHJvdG8vYXBpL1Jlc3BvbnNlU3RhdHVzLnByb3RvGhpw",
                "cm90by9hcGkvVXNlclN0YXR1cy5wcm90byKDAQoIUHVyY2hhc2USMQoOUmVz",
                "cG9uc2VTdGF0dXMYASACKAsyGS5wcm90by5hcGkuUmVzcG9uc2VTdGF0dXMS",
                "GQoRYWxyZWFkeV9wcm9jZXNzZWQYAiABKAgSKQoKVXNlclN0YXR1cxgDIAEo",
                "CzIVLnByb3RvLmFwaS5Vc2VyU3RhdHVz"));
        pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // This reads the Descriptor property, so it must come after the line above; if the two
          // were swapped it would dereference null. It takes the first message type in the file as
          // Purchase.
          internal__static_proto_api_response_Purchase__Descriptor = Descriptor.MessageTypes[0];
          // Names are matched to fields by position, so index 1 binds AlreadyProcessed. A new
          // field needs its name at the same place.
          internal__static_proto_api_response_Purchase__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Purchase, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Purchase.Builder>(internal__static_proto_api_response_Purchase__Descriptor,
                  new string[] { "ResponseStatus", "AlreadyProcessed", "UserStatus", });
          return null;
        };
        // Reading the two Descriptor properties runs those classes' static constructors first, so
        // both dependencies exist before this file is linked to them.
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
