/*
 * Builds the protocol-buffer file descriptor for the SelfPush message and publishes it, with a
 * reflection accessor table, through static members. The static constructor decodes an embedded
 * base64 blob and builds a file descriptor from it, supplying the ResponseStatus holder's
 * descriptor as its only dependency. From inside that build the library calls the assigner
 * delegate, which saves the root descriptor, picks the first message type and creates an accessor
 * table that maps a single property, Status, onto that message's one field.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class SelfPush {

    #region Extension registration
    /// <summary>
    /// The body is empty, so no extensions are added to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Written only by the assigner delegate, so it stays null until the static constructor has
    /// run.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Response_SelfPush__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.SelfPush, global::Foundation.UnifiedApi.Response.SelfPush.Builder> internal__static_Foundation_UnifiedApi_Response_SelfPush__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static SelfPush() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cg5TZWxmUHVzaC5wcm90bxIcRm91bmRhdGlvbi5VbmlmaWVkQXBpLlJlc3Bv" +
          "bnNlGhJSZXNwb25zZS5wcm90byJSCghTZWxmUHVzaBJGCgZzdGF0dXMYASAC" +
          "KAsyNi5Gb3VuZGF0aW9uLlVuaWZpZWRBcGkuUmVzcG9uc2UuU3RhdHVzUGh1" +
          "c2gu");
      // Invoked by InternalBuildGeneratedFileFrom, and descriptor must be set before the
      // Descriptor property is read on the next line.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Response_SelfPush__Descriptor = Descriptor.MessageTypes[0];
        // A one-entry name list means the accessor table expects exactly one field on the selected
        // message.
        internal__static_Foundation_UnifiedApi_Response_SelfPush__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.SelfPush, global::Foundation.UnifiedApi.Response.SelfPush.Builder>(internal__static_Foundation_UnifiedApi_Response_SelfPush__Descriptor,
                new string[] { "Status", });
        return null;
      };
      // Touching ResponseStatus.Descriptor forces that holder's static constructor to run first.
      // The one-element array has to match the dependency list recorded in the embedded
      // descriptor, both in which files it names and in their order.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
            global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
