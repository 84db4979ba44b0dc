/*
 * Builds the descriptor for the ConfigWindows response message, which has no fields, so its
 * accessor table gets an empty name array. The static constructor decodes the bytes and builds a
 * FileDescriptor with no dependencies, and the assigner stores the root and message 0. Config
 * lists this Descriptor as a dependency, so this class is initialized before Config whenever
 * Config is.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ConfigWindows {
    #region Static variables
    /// <summary>
    /// Descriptor of ConfigWindows, message 0 of the file; null until the assigner runs.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_ConfigWindows__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigWindows, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigWindows.Builder> internal__static_proto_api_response_ConfigWindows__FieldAccessorTable;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static field info
    /// <summary>
    /// Reading this from outside runs the static constructor first if it has not yet run.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static ConfigWindows() {
      // The two literals are joined with + rather than string.Concat; the compiler folds them into
      // one constant before decoding.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "CiZwcm90by9hcGkvcmVzcG9uc2UvQ29uZmlnV2luZG93cy5wcm90bxIScHJv" +
          "dG8uYXBpLnJlc3BvbnNlIg8KDUNvbmZpZ1dpbmRvd3M=");
      // The library calls this once with the built root; it is the only place where the static
      // fields are assigned.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_proto_api_response_ConfigWindows__Descriptor = Descriptor.MessageTypes[0];
        // The empty name array is correct only while the message has zero fields. A field added to
        // the message needs its property name added here, in the same position.
        internal__static_proto_api_response_ConfigWindows__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigWindows, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.ConfigWindows.Builder>(internal__static_proto_api_response_ConfigWindows__Descriptor,
                new string[] { });
        return null;
      };
      // Nothing is passed as a dependency, so no other descriptor class is initialized from here.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
