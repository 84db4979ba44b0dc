/*
 * Loads the protobuf file descriptor for the Signup response once, when the class is first used.
 * Base64 text from an embedded resource is decoded to bytes and built against the ResponseStatus
 * and UserStatus descriptors. Reading those properties runs their own static constructors first,
 * so the dependencies exist before this file is linked. The assigner callback then stores the
 * file, its first message type and an accessor table.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class Signup {
    #region Static variables
    /// <summary>
    /// Both fields stay null until the assigner below runs.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_Signup__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signup, global::Foundation.UnifiedApi.Response.Signup.Builder> internal__static_Foundation_UnifiedApi_Response_Signup__FieldAccessorTable;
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

    static Signup() {
      byte[] descriptorData;
      using (global::System.IO.Stream stream = typeof(Signup).Assembly.GetManifestResourceStream("Foundation.Proto.Response.Signup.protobin"))
      using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream)) {
        // ReadToEnd takes the whole resource; text that is not valid Base64 makes FromBase64String
        // throw a FormatException.
        descriptorData = global::System.Convert.FromBase64String(reader.ReadToEnd());
      }
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_Signup__Descriptor = Descriptor.MessageTypes[0];
        // The three names must follow the message descriptor's field order, because accessors are
        // paired with fields by position.
        internal__static_Foundation_UnifiedApi_Response_Signup__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signup, global::Foundation.UnifiedApi.Response.Signup.Builder>(
            internal__static_Foundation_UnifiedApi_Response_Signup__Descriptor,
            new string[] { "Status", "Vpntypes", "UserStatus", });
        // Returns null instead of an extension registry; RegisterAllExtensions adds nothing
        // either.
        return null;
      };
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
          global::Foundation.UnifiedApi.Response.Proto.UserStatus.Descriptor,
          }, assigner);
    }
    #endregion

  }
}

#endregion Designer generated code
