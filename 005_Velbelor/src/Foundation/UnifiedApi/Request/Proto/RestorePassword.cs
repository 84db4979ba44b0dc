/*
 * Builds and holds the protocol buffer descriptor for the RestorePassword request message, with
 * DeviceInfo's file descriptor as a dependency. The static constructor decodes embedded Base64
 * descriptor bytes and hands them to the library. The library calls back into the assigner
 * delegate, which stores the file descriptor, picks out the message descriptor and builds the
 * accessor table used by the RestorePassword message and its Builder.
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
  public static class RestorePassword {
    #region Extension registration
    /// <summary>
    /// The body is empty, so calling this adds nothing to the registry it is given.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Messages_RestorePassword_Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.RestorePassword, global::Foundation.UnifiedApi.Request.RestorePassword.Builder> internal__static_Foundation_UnifiedApi_Messages_RestorePassword__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Stays null until the assigner delegate runs inside the static constructor, and the runtime
    /// runs that constructor once, on the first use of any static member.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    static RestorePassword() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Ch9SZXN0b3JlUGFzc3dvcmRSZXF1ZXN0Lk1lc3NhZ2UucHJvdG8SJEZvdW5k" +
          "YXRpb24uVW5pZmllZEFwaS5NZXNzYWdlcxoQRGV2aWNlSW5mb0Jyby5wcm90" +
          "byI8ChFSZXN0b3JlUGFzc3dvcmQSEgoFZW1haWwYASABKAlCA4gBARIQCghw" +
          "bGF0Zm9ybRgDIAEoCUJTMlFwcm90b3MvVW5pZmllZEFwaS9SZXF1ZXN0LkFw" +
          "aS9SZXN0b3JlUGFzc3dvcmRSZXF1ZXN0Lk1lc3NhZ2VCcm8ucHJvdG8="
          );
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Takes the first message type declared in the decoded file.
        internal__static_Foundation_UnifiedApi_Messages_RestorePassword_Descriptor = Descriptor.MessageTypes[0];
        // The two names, Email and Platform, are paired with the descriptor's fields by position.
        internal__static_Foundation_UnifiedApi_Messages_RestorePassword__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.RestorePassword, global::Foundation.UnifiedApi.Request.RestorePassword.Builder>(internal__static_Foundation_UnifiedApi_Messages_RestorePassword_Descriptor,
                new string[] { "Email", "Platform", });
        // Returning null supplies no extension registry, so the library does not parse the
        // descriptor a second time.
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
