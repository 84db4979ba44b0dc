/*
 * Builds and exposes the protocol-buffer file descriptor for the Signup request message, whose
 * accessor table covers EmailId, Password and DeviceInfo. The static constructor decodes the
 * serialized descriptor bytes, builds them against the DeviceInfo file descriptor it depends on,
 * and receives the result in a callback that sets the static fields. Any read of Descriptor or of
 * the internal descriptor and accessor fields triggers that constructor first, so callers always
 * see them filled.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.UnifiedApi.Request.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Signup {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Signup__Descriptor;
    /// <summary>
    /// Links the Signup message and its Builder to the descriptor's fields for by-field access.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signup, global::Foundation.UnifiedApi.Request.Signup.Builder> internal__static_Foundation_UnifiedApi_Request_Signup__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Leaves the registry unchanged; callers can still invoke it uniformly for each message file.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static Signup() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiNzZXJ2aWNlcy9zaWdudXAvcHJvdG8vU2lnbnVwLnByb3RvEh9Gb3VuZGF0",
            "aW9uLlVuaWZpZWRBcGkuUmVxdWVzdBomc2VydmljZXMvc2lnbnVwL3Byb3Rv",
            "L0RldmljZUluZm8ucHJvdG8iawoGU2lnbnVwEg4KBkVtYWlsSWQYASABKAkS",
            "EAoIUGFzc3dvcmQYAiABKAkSRAoLRGV2aWNlSW5mbxgDIAEoCzIvLkZvdW5k",
            "YXRpb24uVW5pZmllZEFwaS5SZXF1ZXN0LkRldmljZUluZm8="));
      // Called by the library with the built root, which is stored before MessageTypes[0] is read
      // through Descriptor.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Signup__Descriptor = Descriptor.MessageTypes[0];
        // Properties are looked up by these names in order, so renaming a field in the message
        // without changing this list breaks the table.
        internal__static_Foundation_UnifiedApi_Request_Signup__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signup, global::Foundation.UnifiedApi.Request.Signup.Builder>(internal__static_Foundation_UnifiedApi_Request_Signup__Descriptor,
                new string[] { "EmailId", "Password", "DeviceInfo", });
        // Null means no extension registry is returned.
        return null;
      };
      // DeviceInfo.Descriptor is given as a dependency, so its static setup completes before this
      // descriptor is built.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] { global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
  #endregion
  
}

#endregion Designer generated code
