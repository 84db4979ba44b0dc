/*
 * Builds and holds the protobuf descriptor for the Signout response message when the class is
 * first used. The static constructor reads a Base64 text resource and decodes it to descriptor
 * bytes. It passes those bytes, along with the ResponseStatus file descriptor it depends on, to
 * the library, which calls the assigner back with the built file. That callback fills in the file
 * descriptor, the message descriptor and the field accessor table that the message classes read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class Signout {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_Signout__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signout, global::Foundation.UnifiedApi.Response.Signout.Builder> internal__static_Foundation_UnifiedApi_Response_Signout__FieldAccessorTable;
    #endregion
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;

    static Signout() {
      byte[] descriptorData;
      // If the resource is missing, the stream is null, so the StreamReader constructor throws and
      // type initialization fails.
      using (global::System.IO.Stream stream = typeof(Signout).Assembly.GetManifestResourceStream("Foundation.Proto.Response.Signout.protobin"))
      using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream)) {
        descriptorData = global::System.Convert.FromBase64String(reader.ReadToEnd());
      }
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // This reads Descriptor, so it must come after the assignment above; index 0 is the first
        // message type in the file.
        internal__static_Foundation_UnifiedApi_Response_Signout__Descriptor = Descriptor.MessageTypes[0];
        // Property names map by position onto the message's fields; here there is one field,
        // Status.
        internal__static_Foundation_UnifiedApi_Response_Signout__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Signout, global::Foundation.UnifiedApi.Response.Signout.Builder>(
            internal__static_Foundation_UnifiedApi_Response_Signout__Descriptor,
            new string[] { "Status", });
        return null;
      };
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor,
          }, assigner);
    }
    #endregion

  }
}

#endregion Designer generated code
