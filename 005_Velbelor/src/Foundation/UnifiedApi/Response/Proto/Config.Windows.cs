/*
 * Builds the protocol buffer schema for a single message, ConfigWindows, from a Base64 file
 * descriptor in the static constructor. The assigner callback stores the root descriptor and the
 * first message type. It then creates an accessor table with no field names, so the message has no
 * fields that reflection can reach.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class ConfigWindows {
  
    #region Static variables
    /// <summary>
    /// Descriptor of the only message, taken from MessageTypes[0].
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_ConfigWindows__Descriptor;
    /// <summary>
    /// Accessor table for ConfigWindows, created in the assigner with an empty name list.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigWindows, global::Foundation.UnifiedApi.Response.ConfigWindows.Builder> internal__static_Foundation_UnifiedApi_Response_ConfigWindows__FieldAccessorTable;
    #endregion
    #region Extensions
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    /// <summary>
    /// Null until the assigner inside the static constructor runs.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    public static pbd::FileDescriptor Descriptor {
      [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return descriptor; }
    }
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ConfigWindows() {
      // The joined pieces are decoded into the serialized descriptor. Malformed Base64 makes
      // FromBase64String throw FormatException, and the type then fails to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiRVbmlmaWVkQXBpL1Byb3RvL0NvbmZpZy5XaW5kb3dzLnByb3RvEh1Gb3Vu",
            "ZGF0aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2UiEQoPQ29uZmlnV2luZG93c0IU",
            "ChJjb20uZmJsYW5rLnduZC5wcm90b0pdGgQAABsBCggKAQISAwIAGgoICgEI",
            "EgMEAGsSDgoCCAsSAwQAaxIMCgQIARIEBgA+AUo2CgYSBAAAGwEKEgoLBDYC",
            "AcMIT9IlewoUChJjb20uZmJsYW5rLnduZC5wcm90bw=="));
      // Sets descriptor before reading Descriptor.MessageTypes, because the property only returns
      // that field.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_ConfigWindows__Descriptor = Descriptor.MessageTypes[0];
        // The empty array matches a message that declares no fields. Adding a field to the schema
        // would require adding its name here as well.
        internal__static_Foundation_UnifiedApi_Response_ConfigWindows__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.ConfigWindows, global::Foundation.UnifiedApi.Response.ConfigWindows.Builder>(internal__static_Foundation_UnifiedApi_Response_ConfigWindows__Descriptor,
                new string[] { });
        return null;
      };
      // No dependencies are passed, so the schema resolves only its own types.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
}

#endregion Designer generated code
