/*
 * Holds the reflection metadata for the Base request message. The static constructor decodes an
 * embedded serialized file descriptor and builds it against the DeviceInfo file descriptor. A
 * callback then stores the built file descriptor, its first message type and a field accessor
 * table. The runtime runs this constructor once, before any static member is first read, so
 * readers see these fields already set.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Base {
    #region Static variables
    /// <summary>
    /// Descriptor of the first message type in the built file, set by the callback in the static
    /// constructor.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Base__Descriptor;
    /// <summary>
    /// Pairs each name in its string array with the message's fields by position, giving reflective
    /// get and set through the Base type and its Builder.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Base, global::Foundation.UnifiedApi.Request.Base.Builder> internal__static_Foundation_UnifiedApi_Request_Base__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// Empty because this file adds no extensions to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static Base() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBCYXNlUmVxdWVzdC5wcm90bxIcRm91bmRhdGlvbi5Vbmlm",
            "ZWRBcGkuUmVxdWVzdBoPRGV2aWNlSW5mby5wcm90byJtCgRCYXNlEi4KC2Rl",
            "dmljZV9pbmZvGAEgAigLMhkuRm91bmRhdGlvbi5Vbmlm",
            "ZWRBcGkuRGV2aWNlSW5mbxIMCgRkZWJ1ZxgKIAEoCBIWCg5zZXNzaW9uX3Rv",
            "a2VuGAogASgJQl/CPhxGb3VuZGF0aW9uLlVuaWZl",
            "ZEFwaS5SZXF1ZXN0"));
      // Runs once the library has built the root descriptor; descriptor must be assigned first
      // because the next line reads it back through the Descriptor property.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Base__Descriptor = Descriptor.MessageTypes[0];
        internal__static_Foundation_UnifiedApi_Request_Base__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Base, global::Foundation.UnifiedApi.Request.Base.Builder>(internal__static_Foundation_UnifiedApi_Request_Base__Descriptor,
                new string[] { "DeviceInfo", });
        // Returning null passes no extension registry back to the build.
        return null;
      };
      // Reading DeviceInfo.Descriptor here runs that class's static constructor, so the dependency
      // exists before this file is built.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          	global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
}
