/*
 * Supplies the protobuf descriptor for the UserStatus response message, which the Signup and
 * Status descriptors list as a dependency. On first use, the static constructor decodes a Base64
 * embedded resource and builds the file against the Package model descriptor. The assigner
 * callback stores the file, picks its first message type and creates the accessor table for five
 * properties.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class UserStatus {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_UserStatus__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.UserStatus, global::Foundation.UnifiedApi.Response.UserStatus.Builder> internal__static_Foundation_UnifiedApi_Response_UserStatus__FieldAccessorTable;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;

    static UserStatus() {
      byte[] descriptorData;
      // The resource name is fixed; renaming or moving the embedded file breaks initialization of
      // this class and of the Signup and Status descriptors that read it.
      using (global::System.IO.Stream stream = typeof(UserStatus).Assembly.GetManifestResourceStream("Foundation.Proto.Response.UserStatus.protobin"))
      using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream)) {
        descriptorData = global::System.Convert.FromBase64String(reader.ReadToEnd());
      }
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // This must come after descriptor is set, since Descriptor returns that field.
        internal__static_Foundation_UnifiedApi_Response_UserStatus__Descriptor = Descriptor.MessageTypes[0];
        // Package, SessionLength, Connections, Hidden and BytesUsed pair with the message's fields
        // by position.
        internal__static_Foundation_UnifiedApi_Response_UserStatus__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.UserStatus, global::Foundation.UnifiedApi.Response.UserStatus.Builder>(
            internal__static_Foundation_UnifiedApi_Response_UserStatus__Descriptor,
            new string[] { "Package", "SessionLength", "Connections", "Hidden", "BytesUsed", });
        return null;
      };
      // Package.Descriptor is read as an argument first, so that file is built before this one.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Model.Proto.Package.Descriptor,
          }, assigner);
    }
    #endregion

  }
}

#endregion Designer generated code
