/*
 * Builds the protocol-buffer file descriptor for the RestorePassword response message and exposes
 * it, with a reflection accessor table, through static members. The static constructor decodes an
 * embedded base64 blob and builds a file descriptor from it, passing the ResponseStatus holder's
 * descriptor as the one dependency. During that build the library calls the assigner delegate,
 * which records the root, selects the first message type and creates the accessor table that maps
 * a single property, Status, onto the message's only field.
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
  public static class RestorePassword {

    #region Extension registration
    /// <summary>
    /// Empty body, so calling it leaves the registry unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Both statics are written only by the assigner delegate and remain null until the static
    /// constructor has run.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_RestorePassword__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.RestorePassword, global::Foundation.UnifiedApi.Response.RestorePassword.Builder> internal__static_Foundation_UnifiedApi_Response_RestorePassword__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static RestorePassword() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "ChdSZXN0b3JlUGFzc3dvcmQucHJvdG8SHEZvdW5kYXRpb24uVW5pZmllZEFw" +
          "aS5SZXNwb25zZRoSUmVzcG9uc2UucHJvdG8iVAoRUmVzdG9yZVBhc3N3b3Jk" +
          "EkIKBnN0YXR1cxgBIAIoCzIyLkZvdW5kYXRpb24uVW5pZmllZEFwaS5SZXNw" +
          "b25zZS5SZXNwb25zZVN0YXR1cw==");
      // Runs inside InternalBuildGeneratedFileFrom, and it must set descriptor before the
      // Descriptor property is read on the next line.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_RestorePassword__Descriptor = Descriptor.MessageTypes[0];
        // With one name in the list, the accessor table expects the first message type to have
        // exactly one field.
        internal__static_Foundation_UnifiedApi_Response_RestorePassword__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.RestorePassword, global::Foundation.UnifiedApi.Response.RestorePassword.Builder>(internal__static_Foundation_UnifiedApi_Response_RestorePassword__Descriptor,
                new string[] { "Status", });
        return null;
      };
      // Reading ResponseStatus.Descriptor here runs that class's static constructor first, so the
      // dependency is fully built before this file is. The array must list the same files in the
      // same order as the embedded descriptor's dependency list, or the build throws.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
            global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
