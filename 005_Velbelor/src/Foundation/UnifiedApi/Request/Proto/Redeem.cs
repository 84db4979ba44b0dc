/*
 * Builds and holds the protocol buffer descriptor for the Redeem request message. The static
 * constructor decodes serialized descriptor bytes from Base64 and passes them, with the DeviceInfo
 * file descriptor as a dependency, to the library. The library calls the assigner delegate, which
 * stores the file descriptor and builds the accessor table that the Redeem message and its Builder
 * use to reach fields by reflection.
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
  /// <summary>
  /// Debuggers step over the members of this class instead of stopping inside them.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Redeem {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Messages_Redeem_Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Redeem, global::Foundation.UnifiedApi.Request.Redeem.Builder> internal__static_Foundation_UnifiedApi_Messages_Redeem__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static Redeem() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cg5SZWRlZW1Ccm8ucHJvdG8SJEZvdW5kYXRpb24uVW5pZmllZEFwaS5NZXNz" +
          "YWdlcxoQRGV2aWNlSW5mb0Jyby5wcm90byLFAQoGUmVkZWVtEhAKCHVzZXJf" +
          "aWQYASABKBESDQoFdG9rZW4YAiABKAkSEAoIdG9rZW5fdHlwZRgDIAEoCRIU" +
          "CgxjYXB0Y2hhX3Rva2VuGAQgASgJEg8KB2NvdW50cnkYBSABKAkSFAoMYXBw" +
          "X3ZlcnNpb24YBiABKAkSEAoIZG93bl90aW1lGAcgASgJEhEKCXVwX3NwZWVk" +
          "GAggASgJEiEKCWRldmljZV9pZBgJIAEoCzIOLkRldmljZUluZm8uSURCMkNC" +
          "gjJAcHJvdG9zL1VuaWZpZWRBcGkvUmVxdWVzdC5Qcm90by9SZWRlZW1Ccm8u" +
          "cHJvdG8="
          );
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // This reads Descriptor, which returns the field assigned on the line above, so these two
        // statements must stay in this order or this line would dereference null.
        internal__static_Foundation_UnifiedApi_Messages_Redeem_Descriptor = Descriptor.MessageTypes[0];
        // Property names are matched to the message's fields by position, so UserId and Token must
        // stay in field order.
        internal__static_Foundation_UnifiedApi_Messages_Redeem__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Redeem, global::Foundation.UnifiedApi.Request.Redeem.Builder>(internal__static_Foundation_UnifiedApi_Messages_Redeem_Descriptor,
                new string[] { "UserId", "Token", });
        return null;
      };
      // Reading DeviceInfo.Descriptor first runs that class's static initialization, so the
      // dependency exists before this file is built.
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
