/*
 * Builds and exposes the protocol-buffer file descriptor for the Status request message. In the
 * static constructor the serialized descriptor bytes are decoded and built against the DeviceInfo
 * file descriptor; the library then passes the built file to a callback that records it and the
 * Status accessor table. Touching Descriptor or the internal static fields runs the constructor
 * first, so the fields are set before any use, and DeviceInfo's own setup runs before this one.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace Foundation.UnifiedApi.Request.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Status {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Status__Descriptor;
    /// <summary>
    /// Ties the Status message and its Builder to the descriptor's fields; it is set only inside
    /// the assigner callback.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Status, global::Foundation.UnifiedApi.Request.Status.Builder> internal__static_Foundation_UnifiedApi_Request_Status__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    #endregion
    #region Extensions
    /// <summary>
    /// Registers nothing, keeping the same entry point as the other message files.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static Status() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiRzZXJ2aWNlcy9zdGF0dXMvcHJvdG8vU3RhdHVzLnByb3RvEh9Gb3VuZGF0",
            "aW9uLlVuaWZpZWRBcGkuUmVxdWVzdBomc2VydmljZXMvc2lnbm91dC9wcm90",
            "by9EZXZpY2VJbmZvLnByb3RvIowBCgZTdGF0dXMSRAoLRGV2aWNlSW5mbxgB",
            "IAEoCzIvLkZvdW5kYXRpb24uVW5pZmllZEFwaS5SZXF1ZXN0LkRldmljZUlu",
            "Zm8STQoKU3RhdHVzVHlwZRgCIAEoDjI5LkZvdW5kYXRpb24uVW5pZmllZEFw",
            "aS5SZXF1ZXN0LlNlY3VyZVRyYW5zYWN0aW9uU3RhdHVzVHlwZQ=="));
      // Runs once the library has built the file; storing root first matters because Descriptor
      // returns this field.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Status__Descriptor = Descriptor.MessageTypes[0];
        // The accessor table reaches message and builder properties by name, so only the
        // DeviceInfo property is wired here.
        internal__static_Foundation_UnifiedApi_Request_Status__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Status, global::Foundation.UnifiedApi.Request.Status.Builder>(internal__static_Foundation_UnifiedApi_Request_Status__Descriptor,
                new string[] { "DeviceInfo", });
        // No extension registry is returned.
        return null;
      };
      // The dependency array makes DeviceInfo's static descriptor available before this file's
      // bytes are resolved.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] { global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
  #endregion
}
#endregion Designer generated code
