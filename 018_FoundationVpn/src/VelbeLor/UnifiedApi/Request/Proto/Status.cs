/*
 * Generated protobuf reflection holder for the request Status message. Its static constructor
 * rebuilds the file descriptor from embedded base64 bytes, resolving them against the DeviceInfo
 * descriptor they depend on. The assigner callback then stores the root descriptor, the Status
 * message descriptor and a field accessor table for Status and its Builder.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Status {
  #region Extension registration
    /// <summary>
    /// The file defines no extensions, so there is nothing to register.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_proto_api_request_Status__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Status, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Status.Builder> internal__static_proto_api_request_Status__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// Runs once, before the first use of Descriptor or the internal fields, so reading Descriptor
    /// triggers the build.
    /// </summary>
    static Status() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5wcm90by9hcGkvcmVxdWVzdC9TdGF0dXMucHJvdG8SEXByb3RvLmFwaS5y",
            "ZXF1ZXN0Ghpwcm90by9hcGkvRGV2aWNlSW5mby5wcm90byIzCgZTdGF0dXMS",
            "KQoKRGV2aWNlSW5mbxgBIAIoCzIVLnByb3RvLmFwaS5EZXZpY2VJbmZv"));
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_proto_api_request_Status__Descriptor = Descriptor.MessageTypes[0];
        // The single name, DeviceInfo, is the one field the accessor table binds on Status and its
        // Builder.
        internal__static_proto_api_request_Status__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Status, global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Status.Builder>(internal__static_proto_api_request_Status__Descriptor,
                new string[] { "DeviceInfo", });
        // Returning null means this file needs no extension registry.
        return null;
      };
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
            global::Foundation.Vpn.VelbeLor.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}
#endregion Designer generated code
