/*
 * Builds the protocol-buffer file descriptor for the Signin response message and exposes it, with
 * its field accessor table, through static members. The static constructor decodes an embedded
 * base64 blob and passes it to the library together with the descriptors of the ResponseStatus and
 * UserStatus holders. During the build the library calls the assigner delegate, which keeps the
 * root descriptor, takes its first message type and creates an accessor table for three
 * properties: Status, UserStatus and Unblocked. Any read of the static members first triggers this
 * one-time initialisation.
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
  public static class Signin {

    #region Extension registration
    /// <summary>
    /// Empty, so nothing is added to the registry passed in.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Assigned only in the assigner delegate, so it reads null until the static constructor has
    /// finished.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_Signin__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signin, global::Foundation.UnifiedApi.Response.Signin.Builder> internal__static_Foundation_UnifiedApi_Response_Signin__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static Signin() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "CgxTaWduaW4ucHJvdG8SHEZvdW5kYXRpb24uVW5pZmllZEFwaS5SZXNwb25z" +
          "ZRoSUmVzcG9uc2UucHJvdG8aEFVzZXIucHJvdG8iqAEKBlNpZ25pbhJCCgZz" +
          "dGF0dXMYASACKAsyMi5Gb3VuZGF0aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2Uu" +
          "UmVzcG9uc2VTdGF0dXMSQAoLdXNlcl9zdGF0dXMYAiABKAsyKy5Gb3VuZGF0" +
          "aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2UuVXNlclN0YXR1cxIQCgh1bmJsb2Nr" +
          "ZWQYAyABKAg=");
      // Runs inside InternalBuildGeneratedFileFrom, and descriptor is set first so that Descriptor
      // on the next line returns the new root.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_Signin__Descriptor = Descriptor.MessageTypes[0];
        // Names are matched to fields by position: Status to the first field, UserStatus to the
        // second and Unblocked to the third. A field added to the descriptor therefore needs a
        // name in the matching slot.
        internal__static_Foundation_UnifiedApi_Response_Signin__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signin, global::Foundation.UnifiedApi.Response.Signin.Builder>(internal__static_Foundation_UnifiedApi_Response_Signin__Descriptor,
                new string[] { "Status", "UserStatus", "Unblocked", });
        return null;
      };
      // Reading each Descriptor property runs that holder's static constructor before this build,
      // and the order, ResponseStatus then UserStatus, must match the dependency order recorded in
      // the embedded descriptor.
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
