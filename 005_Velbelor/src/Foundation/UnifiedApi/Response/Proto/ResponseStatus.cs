/*
 * Builds the protocol-buffer file descriptor for the ResponseStatus message once per application
 * domain and publishes it together with the reflection table its message class uses. The static
 * constructor turns an embedded base64 blob into bytes and hands them to
 * InternalBuildGeneratedFileFrom with no dependencies. The library then calls the assigner
 * delegate, which stores the root descriptor, takes its first message type and builds a field
 * accessor table over it. The other holders in this namespace read Descriptor as a dependency, and
 * that read runs this constructor before theirs finishes.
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
  public static class ResponseStatus {

    #region Extension registration
    /// <summary>
    /// The body is empty, so passing this holder's registry step adds nothing to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Set only inside the assigner delegate below, so it is null until the static constructor has
    /// completed.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ResponseStatus__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ResponseStatus, global::Foundation.UnifiedApi.Response.ResponseStatus.Builder> internal__static_Foundation_UnifiedApi_Response_ResponseStatus__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static ResponseStatus() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cg1SZXNwb25zZS5wcm90bxIcRm91bmRhdGlvbi5VbmlmaWVkQXBpLlJlc3Bv" +
          "bnNlIlUKDlJlc3BvbnNlU3RhdHVzEg4KBnN0YXR1cxgBIAIoCRIQCghtZXNz" +
          "YWdlcxgCIAEoCRITCgtlcnJvcl9jb2RlcxgDIAEoCRIKCgJJRBgEIAEoCQ==");
      // The library invokes this callback while building the file, and descriptor is assigned
      // first because the next line reads it back through the Descriptor property.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_ResponseStatus__Descriptor = Descriptor.MessageTypes[0];
        // The accessor table pairs these property names with the message's fields by position, so
        // the list must keep the same count and order as the fields in the embedded descriptor.
        internal__static_Foundation_UnifiedApi_Response_ResponseStatus__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ResponseStatus, global::Foundation.UnifiedApi.Response.ResponseStatus.Builder>(internal__static_Foundation_UnifiedApi_Response_ResponseStatus__Descriptor,
                new string[] { "Status", "Messages", "ErrorCodes", "ID", });
        // A null return hands the library no extension registry.
        return null;
      };
      // The empty array passes no dependency descriptors, so this file can be built without any
      // other holder being initialised.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
