/*
 * Builds and exposes the protocol-buffer file descriptor for the Signout request message. The
 * static constructor decodes serialized descriptor bytes, resolves them against the DeviceInfo
 * file descriptor, and has the library call back with the result, which fills the static fields.
 * Reading Descriptor or the internal accessor fields first runs that constructor, so they are
 * never seen before setup completes.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.UnifiedApi.Request.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Signout {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Signout__Descriptor;
    /// <summary>
    /// Maps the Signout message and its Builder to the descriptor's fields so the library can read
    /// and write them by field.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signout, global::Foundation.UnifiedApi.Request.Signout.Builder> internal__static_Foundation_UnifiedApi_Request_Signout__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Adds nothing to the registry; it exists so every message file can be registered the same
    /// way.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static Signout() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiNzZXJ2aWNlcy9zaWdub3V0L3Byb3RvL1NpZ25vdXQucHJvdG8SH0ZvdW5k",
            "YXRpb24uVW5pZmllZEFwaS5SZXF1ZXN0GiZzZXJ2aWNlcy9zaWdub3V0L3By",
            "b3RvL0RldmljZUluZm8ucHJvdG8iWwoHU2lnbm91dBJECgtEZXZpY2VJbmZv",
            "GAEgHygLMi8uRm91bmRhdGlvbi5Vbmlmb",
            "WVkQXBpLlJlcXVlc3QuRGV2aWNlSW5mbw=="));
      // The library passes the built root here; it is stored first because Descriptor only returns
      // this field and MessageTypes[0] is read through it.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Signout__Descriptor = Descriptor.MessageTypes[0];
        // The accessor table finds the message and builder properties by these names, so the
        // single entry must match the DeviceInfo field.
        internal__static_Foundation_UnifiedApi_Request_Signout__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signout, global::Foundation.UnifiedApi.Request.Signout.Builder>(internal__static_Foundation_UnifiedApi_Request_Signout__Descriptor,
                new string[] { "DeviceInfo", });
        // Returning null supplies no extension registry.
        return null;
      };
      // Passing DeviceInfo.Descriptor forces DeviceInfo's own static setup to run before this file
      // is built from its bytes.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] { global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
  #endregion
  
}

#endregion Designer generated code
