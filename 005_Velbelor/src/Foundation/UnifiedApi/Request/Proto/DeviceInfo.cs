/*
 * Holds the reflection metadata for the DeviceInfo request message, which the Base, Config,
 * Purchase and PushToken descriptor classes in this namespace list as a dependency. The static
 * constructor decodes an embedded descriptor, builds it with no dependencies, and a callback
 * stores the file descriptor, its first message type and an accessor table over ten property
 * names. Those other classes read DeviceInfo.Descriptor during their own static construction, so
 * this class is always initialised before them.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class DeviceInfo {
    #region Static variables
    /// <summary>
    /// Descriptor of message type zero in this file, filled in by the assigner callback.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_DeviceInfo__Descriptor;
    /// <summary>
    /// Binds the DeviceInfo type and its Builder to the message's fields for reflective access.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.DeviceInfo, global::Foundation.UnifiedApi.Request.DeviceInfo.Builder> internal__static_Foundation_UnifiedApi_Request_DeviceInfo__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// Left empty because the file declares no extensions.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// The CLR runs this constructor once, under its own lock, when any static member is first
    /// used.
    /// </summary>
    static DeviceInfo() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9EZXZpY2VJbmZvLnByb3RvEh5Gb3VuZGF0aW9uLlVu",
            "aWZpZWRBcGkuUmVxdWVzdCLlAgoKRGV2aWNlSW5mbxISCgpjb21wb25l",
            "bnRzGAEgASgJEhUKDXNlc3Npb25fY29va2llGAIgASgJEhMKC291dGxldF9j",
            "b2RlGAMgASgJEhQKDGlzX3NlY3VyZV9hcGkYBCABKAgSFgoOaXNfc2VjdXJl",
            "X3NpdGUYBSABKAgSHgoWaXNfc2VjdXJlX2Nvbm5lY3Rpb246GAYgASgIEiYK",
            "Hmlzc3VlX3VuZXhwZWN0ZWRfcm9vdF9jYXU4ZxgHIAEoCBIfChdzdXBwb3J0",
            "c19jbGllbnRfdmVyaWZ5Xzk4ZxgIIAEoCBIfChdzdXBwb3J0c19jdXN0b21f",
            "dHJ1c3RlZDhnGAkgASgIEisKI2NsaWVudF92ZXJpZnlfOThnX3Jvb3RfY2Vy",
            "dGlmaWNhdGVzGAogASgJEjQKLGNsaWVudF92ZXJpZnlfOThnX3Jvb3RfY2Vy",
            "dGlmaWNhdGVzX3RlbGVtZXRyeRgLIAEoCQ=="));
      // descriptor is assigned before Descriptor is read on the next line; swapping them would
      // index into a null file descriptor.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_DeviceInfo__Descriptor = Descriptor.MessageTypes[0];
        // The ten names, from Components to ClientVerify98GRootCertificates, are paired with the
        // message's fields by position, so their order has to follow the field order in the
        // descriptor.
        internal__static_Foundation_UnifiedApi_Request_DeviceInfo__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.DeviceInfo, global::Foundation.UnifiedApi.Request.DeviceInfo.Builder>(internal__static_Foundation_UnifiedApi_Request_DeviceInfo__Descriptor,
                new string[] { "Components", "SessionCookie", "OutletCode", "IsSecureApi", "IsSecureSite", "IsSecureConnection", "IssueUnexpectedRootCau8G", "SupportsClientVerify98G", "SupportsCustomTrusted8G", "ClientVerify98GRootCertificates", });
        // Null means no extension registry is returned to the build.
        return null;
      };
      // The empty dependency array means this file descriptor is built on its own, with no other
      // descriptor needed first.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
  }
}
