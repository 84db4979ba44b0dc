/*
 * Holds the reflection metadata for the Purchase request message. The static constructor decodes
 * an embedded serialized descriptor and builds the file against DeviceInfo's file descriptor.
 * Through a callback it records the built file, its first message type and an accessor table
 * mapping the properties DeviceInfo and Type. The static fields are set once, before first use, by
 * the runtime's static initialisation.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Purchase {
    #region Static variables
    /// <summary>
    /// The descriptor of MessageTypes[0], assigned inside the callback rather than at declaration.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_Purchase__Descriptor;
    /// <summary>
    /// Built from two property names, "DeviceInfo" then "Type", which are matched to the message's
    /// fields by position.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Purchase, global::Foundation.UnifiedApi.Request.Purchase.Builder> internal__static_Foundation_UnifiedApi_Request_Purchase__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// Nothing to register: no extensions are declared here.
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
    /// Runs exactly once, triggered by the first access to any static member of Purchase.
    /// </summary>
    static Purchase() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5QdXJjaGFzZS5wcm90bxIcRm91bmRhdGlvbi5Vbmlm",
            "ZWRBcGkuUmVxdWVzdBoPRGV2aWNlSW5mby5wcm90byK0AQoICgR0eXBl",
            "EkoKC2RldmljZV9pbmZvGAEgASgLMlUuRm91bmRhdGlvbi5Vbmlm",
            "ZWRBcGkuUmVxdWVzdC5Qcm9kdWN0Q2hlY2tvdXRQYXlsb2FkLkRldmljZUlu",
            "Zm9QYXlsb2FkGiMKGURldmljZUluZm9QYXlsb2FkEgoKAmlkGAEgASgJMpcB",
            "Cg1EZXZpY2VJbmZvU2VydhJ1CglDaGVja291dBI7LkZvdW5kYXRpb24uVW5p",
            "ZmllZEFwaS5SZXF1ZXN0LlByb2R1Y3RDaGVja291dFBheWxvYWQuRGV2aWNl",
            "SW5mb1BheWxvYWQaDi5EZXZpY2VJbmZvLlJhd0J+CiNjb20uYmV0dGVybmV0",
            "LnVuaWZpZWRhcGkucmVxdWVzdC5wcm90b0gBwj4WRm91bmRhdGlvbi5Vbmlm",
            "ZWRBcGkuUmVxdWVzdOABAZACAZgCANACAA=="));
      // The library calls this after building the root; assigning descriptor first lets the
      // following line reach MessageTypes through the Descriptor property.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_Purchase__Descriptor = Descriptor.MessageTypes[0];
        internal__static_Foundation_UnifiedApi_Request_Purchase__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Purchase, global::Foundation.UnifiedApi.Request.Purchase.Builder>(internal__static_Foundation_UnifiedApi_Request_Purchase__Descriptor,
                new string[] { "DeviceInfo", "Type", });
        // Returning null gives the build no extension registry.
        return null;
      };
      // DeviceInfo.Descriptor is evaluated here, which completes DeviceInfo's static constructor
      // before this file is built against it.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          	global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
}
