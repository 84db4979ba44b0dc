/*
 * Builds and holds the protocol buffer descriptor for the SelfPush request message, with
 * DeviceInfo's descriptor as a dependency. On first use the static constructor decodes embedded
 * Base64 descriptor bytes, and the library returns the built file through the assigner delegate.
 * The delegate stores that file, takes its first message type and builds the accessor table that
 * the SelfPush message and its Builder use to reach their fields by name.
 */
#region Designer generated code
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  #region Messages
  #endregion

  #region Services
  #endregion

  #region Static variables
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SelfPush {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Messages_SelfPush_Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.SelfPush, global::Foundation.UnifiedApi.Request.SelfPush.Builder> internal__static_Foundation_UnifiedApi_Messages_SelfPush__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      // Returns null only while the static constructor is still building, and that happens only
      // when the assigner itself reads this property.
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static SelfPush() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "CiFzZWxmUHVzaC5Xb3JrZXIuTWVzc2FnZUJyby5wcm90bxIkRm91bmRhdGlv" +
          "bi5VbmlmaWVkQXBpLk1lc3NhZ2VzGhBEZXZpY2VJbmZvQnJvLnByb3RvIokB" +
          "CghTZWxmUHVzaBIQCgh1c2VyX2lkGAEgASgREg8KB3VjYWJpdHkYAiABKAIS" +
          "EgoCbGEYAyABKAFCBogBARISCgJsbxgEIAEoAUIGiAEBEhMKA25ldhgFIAEo" +
          "AUIGiAEBEhEKCWVuZHBvaW50X2kYBiABKAkSESoJcmVxdWVzdF9pZBgHIAEg" +
          "ASgJQjhRcHJvdG9zL1VuaWZpZWRBcGkvUmVxdWVzdC5Qcm90by9TZWxmUHVz" +
          "aEJyby5wcm90bw=="
          );
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Depends on the assignment above, because Descriptor simply returns the descriptor field.
        internal__static_Foundation_UnifiedApi_Messages_SelfPush_Descriptor = Descriptor.MessageTypes[0];
        // The seven property names are paired with the message's fields by position, so their
        // order has to follow the field order.
        internal__static_Foundation_UnifiedApi_Messages_SelfPush__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.SelfPush, global::Foundation.UnifiedApi.Request.SelfPush.Builder>(internal__static_Foundation_UnifiedApi_Messages_SelfPush_Descriptor,
                new string[] { "UserId", "Ucability", "La", "Lo", "Nev", "EndpointI", "RequestId", });
        return null;
      };
      // DeviceInfo.Descriptor is evaluated before the build starts, which triggers that class's
      // own static initialization first. If the build throws, the class cannot be initialized and
      // every later access to it fails with a type initialization error.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
