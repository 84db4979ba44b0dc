/*
 * Holds the reflection metadata for the Config request message. The static constructor turns an
 * embedded Base64 descriptor into bytes and builds a file descriptor that depends on DeviceInfo's.
 * A callback stores that file descriptor, the descriptor of its first message and a property-name
 * accessor table for the Config type. Because these are static fields filled by a static
 * constructor, they are set once per application domain before any member is read.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Config {
    #region Static variables
    /// <summary>
    /// Set to MessageTypes[0] inside the assigner callback; null is never observed by callers
    /// because the static constructor completes first.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Config__Descriptor;
    /// <summary>
    /// Maps the single name "DeviceInfo" onto the message's fields by position for reflective
    /// access through Config and Config.Builder.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Config, global::Foundation.UnifiedApi.Request.Config.Builder> internal__static_Foundation_UnifiedApi_Request_Config__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// No extensions are declared, so nothing is added to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static Config() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJDb25maWdSZXF1ZXN0LnByb3RvEhxGb3VuZGF0aW9u",
            "LlVuaWZpZWRBcGkuUmVxdWVzdBoPRGV2aWNlSW5mby5w",
            "cm90byJtCgZDb25maWcSLgoLZGV2aWNlX2luZm8YASACKAsyGS5Gb3VuZGF0",
            "aW9uLlVuaWZpZWRBcGkuRGV2aWNlSW5mbxIMCgRkZWJ1ZxgKIAEoCBIWCg5z",
            "ZXNzaW9uX3Rva2VuGAogASgJQl/CPhxGb3VuZGF0aW9uLlVu",
            "aWZpZWRBcGkuUmVxdWVzdA=="));
      // The order inside matters: descriptor is written before Descriptor.MessageTypes is read,
      // otherwise the property would still return null.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Config__Descriptor = Descriptor.MessageTypes[0];
        internal__static_Foundation_UnifiedApi_Request_Config__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Config, global::Foundation.UnifiedApi.Request.Config.Builder>(internal__static_Foundation_UnifiedApi_Request_Config__Descriptor,
                new string[] { "DeviceInfo", });
        // A null result hands no extension registry back to the descriptor build.
        return null;
      };
      // Touching DeviceInfo.Descriptor forces DeviceInfo's static constructor to finish first, so
      // the dependency array holds a built descriptor.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          	global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
}
