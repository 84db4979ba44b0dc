/*
 * Builds the protocol-buffer file descriptor for the RestorePurchase response message and exposes
 * it, with its field accessor table, through static members. The static constructor decodes an
 * embedded base64 blob and passes it to the library along with two dependency descriptors taken
 * from the ResponseStatus and UserStatus holders. The library then calls the assigner delegate,
 * which stores the root, takes the first message type and builds an accessor table mapping the
 * Status and UserStatus properties onto that message's fields in order. Reading either static
 * field triggers this constructor, so both are ready after first use.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class RestorePurchase {

    #region Extension registration
    /// <summary>
    /// Nothing is registered because the body is empty.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Assigned only from within the assigner delegate, so it reads null until initialisation has
    /// finished.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_RestorePurchase__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.RestorePurchase, global::Foundation.UnifiedApi.Response.RestorePurchase.Builder> internal__static_Foundation_UnifiedApi_Response_RestorePurchase__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static RestorePurchase() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "ChZSZXN0b3JlUHVyY2hhc2UucHJvdG8SHEZvdW5kYXRpb24uVW5pZmllZEFw" +
          "aS5SZXNwb25zZRoSUmVzcG9uc2UucHJvdG8aEFVzZXIucHJvdG8iwAEKEFJl" +
          "c3RvcmVQdXJjaGFzZRJCCgZzdGF0dXMYASACKAsyMi5Gb3VuZGF0aW9uLlVu" +
          "aWZpZWRBcGkuUmVzcG9uc2UuUmVzcG9uc2VTdGF0dXMSQAoLdXNlcl9zdGF0" +
          "dXMYAiABKAsyKy5Gb3VuZGF0aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2UuVXNl" +
          "clN0YXR1cw==");
      // The library calls this while it builds the file, and descriptor is stored first because
      // Descriptor is read back on the following line.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Index 0 selects the first message type in the embedded descriptor, and the accessor
        // table below is built on that type.
        internal__static_Foundation_UnifiedApi_Response_RestorePurchase__Descriptor = Descriptor.MessageTypes[0];
        // Property names are matched to fields by position, so Status pairs with the first field
        // and UserStatus with the second, and the list length must equal the field count.
        internal__static_Foundation_UnifiedApi_Response_RestorePurchase__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.RestorePurchase, global::Foundation.UnifiedApi.Response.RestorePurchase.Builder>(internal__static_Foundation_UnifiedApi_Response_RestorePurchase__Descriptor,
                new string[] { "Status", "UserStatus", });
        return null;
      };
      // Each dependency read runs that holder's static constructor before this build starts. The
      // order, ResponseStatus then UserStatus, must match the order in which the embedded
      // descriptor lists its dependencies, or the build throws.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
            global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, 
            global::Foundation.UnifiedApi.Response.Proto.UserStatus.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
