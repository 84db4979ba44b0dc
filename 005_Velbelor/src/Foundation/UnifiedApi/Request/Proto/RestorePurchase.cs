/*
 * Builds and holds the protocol buffer descriptor for the RestorePurchase request message. The
 * static constructor decodes Base64 descriptor bytes and builds the file against the DeviceInfo
 * descriptor it depends on. Through the assigner callback it then fills in the static descriptor
 * and the field accessor table that the RestorePurchase message and its Builder read when they
 * access fields reflectively.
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
  public static class RestorePurchase {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Holds the descriptor of the message itself, as opposed to the whole file, and is set from
    /// the file's first message type.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Messages_RestorePurchase_Descriptor;
    /// <summary>
    /// Maps the Receipt and Platform properties to their fields for the RestorePurchase message and
    /// its Builder, and is null until the static constructor has finished.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.RestorePurchase, global::Foundation.UnifiedApi.Request.RestorePurchase.Builder> internal__static_Foundation_UnifiedApi_Messages_RestorePurchase__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static RestorePurchase() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cilh1qNI0rCxlzRodHBzOi8vbW9iaWxlLmdvb2dsZS5jb20vcmVzb3VyY2Vz" +
          "L3JlZ3VsYXRpb25zL3ByaXZhY3kvEiRGb3VuZGF0aW9uLlVuaWZpZWRBcGku" +
          "TWVzc2FnZXMaEERldmljZUluZm9Ccm8ucHJvdG8iRAoQUmVzdG9yZVB1cmNo" +
          "YXNlEhIKCHJlY2VpcHQYASABKAkSEAoIcGxhdGZvcm0YAiABKAlCMFFwcm90" +
          "b3MvVW5pZmllZEFwaS9SZXF1ZXN0LkFwaS9SZXN0b3JlUHVyY2hhc2VCcm8u" +
          "cHJvdG8="
          );
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        // This runs inside the library's build call, so descriptor must be set here before the
        // next line reads it through the Descriptor property.
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Messages_RestorePurchase_Descriptor = Descriptor.MessageTypes[0];
        // Property names are matched to fields by position, so reordering this array would pair a
        // property with the wrong field.
        internal__static_Foundation_UnifiedApi_Messages_RestorePurchase__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.RestorePurchase, global::Foundation.UnifiedApi.Request.RestorePurchase.Builder>(internal__static_Foundation_UnifiedApi_Messages_RestorePurchase_Descriptor,
                new string[] { "Receipt", "Platform", });
        // Null means no extension registry, so the descriptor is not parsed a second time.
        return null;
      };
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
