/*
 * Sets up descriptor metadata for the Status response message from an embedded resource when the
 * class is first touched. The constructor decodes Base64 text into serialized descriptor bytes. It
 * hands them, with the ResponseStatus and UserStatus file descriptors, to the library builder.
 * Through the assigner callback it records the built file, takes its first message type and
 * creates a reflection accessor table over four properties, which the generated message code reads
 * afterwards.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class Status {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_Status__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Status, global::Foundation.UnifiedApi.Response.Status.Builder> internal__static_Foundation_UnifiedApi_Response_Status__FieldAccessorTable;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    /// <summary>
    /// Reading this triggers the static constructor, which sets the value through the assigner.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;

    static Status() {
      byte[] descriptorData;
      using (global::System.IO.Stream stream = typeof(Status).Assembly.GetManifestResourceStream("Foundation.Proto.Response.Status.protobin"))
      using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream)) {
        // Decoding happens inside the using blocks, so the reader and stream are disposed before
        // the build starts.
        descriptorData = global::System.Convert.FromBase64String(reader.ReadToEnd());
      }
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_Status__Descriptor = Descriptor.MessageTypes[0];
        // Names pair with fields by position, so Status, Vpntypes, UserStatus and Config must keep
        // the descriptor's field order.
        internal__static_Foundation_UnifiedApi_Response_Status__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Status, global::Foundation.UnifiedApi.Response.Status.Builder>(
            internal__static_Foundation_UnifiedApi_Response_Status__Descriptor,
            new string[] { "Status", "Vpntypes", "UserStatus", "Config", });
        return null;
      };
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
          global::Foundation.UnifiedApi.Response.Proto.UserStatus.Descriptor,
          }, assigner);
    }
    #endregion

  }
}

#endregion Designer generated code
