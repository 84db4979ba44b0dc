/*
 * Holds the reflection metadata for the PushToken request message. The static constructor decodes
 * an embedded Base64 descriptor, builds the file with DeviceInfo's file descriptor as its one
 * dependency, and lets a callback store the file descriptor, its first message type and an
 * accessor table. The table binds three property names to the PushToken type and its Builder. All
 * of this happens once, before any static member of the class is first read.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class PushToken {
    #region Static variables
    /// <summary>
    /// Message descriptor taken from index zero of the built file's message types.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Request_PushToken__Descriptor;
    /// <summary>
    /// Pairs "DeviceInfo", "ClientVerify98GRootCertificates" and "NotificationToken" with the
    /// message's fields by position.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.PushToken, global::Foundation.UnifiedApi.Request.PushToken.Builder> internal__static_Foundation_UnifiedApi_Request_PushToken__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// No extensions exist in this file, so the registry is left unchanged.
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
    /// Run by the runtime once, before the first read of Descriptor or either internal field.
    /// </summary>
    static PushToken() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFQdXNoVG9rZW5SZXF1ZXN0LnByb3RvEhxGb3VuZGF0",
            "aW9uLlVuaWZpZWRBcGkuUmVxdWVzdBoPRGV2aWNlSW5mby5wcm90byLXAQoJ",
            "UHVzaFRva2VuEkwKC2RldmljZV9pbmZvGAEgAigLMlcuRm91bmRhdGlvbi5V",
            "bmlmaWVkQXBpLlJlcXVlc3QuUHVzaFRva2VuLk5vdGlmaWNhdGlvblBheWxv",
            "YWQuRGV2aWNlSW5mb1BheWxvYWQaIwoZRGV2aWNlSW5mb1BheWxvYWQSCgoC",
            "aWQYASABKAkaNgoTTm90aWZpY2F0aW9uUGF5bG9hZBIbChNub3RpZmljYXRp",
            "b25fdG9rZW4YASACKAkygQEKDU5vdGlmaWNhdGlvbnMSbwoLVGVsZW1ldHJ5",
            "UG9zdBI3Rm91bmRhdGlvbi5VbmlmaWVkQXBpLlJlcXVlc3QuUHVzaFRva2Vu",
            "Lk5vdGlmaWNhdGlvblBheWxvYWQaGy5Qb3N0VGVsZW1ldHJ5LlJlcXVlc3RC",
            "XwoNY29tLmJldHRlcm5ldMI+HEZvdW5kYXRpb24uVW5pZmllZEFwaS5SZXF1",
            "ZXN0ULMCkAIBmAIB4AEBogIXRm91bmRhdGlvbi5Vbmlm",
            "aWVkQXBpLlJlcXVlc3Q="));
      // descriptor is stored before Descriptor.MessageTypes is read, since the property only
      // returns that field.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_Foundation_UnifiedApi_Request_PushToken__Descriptor = Descriptor.MessageTypes[0];
        internal__static_Foundation_UnifiedApi_Request_PushToken__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.PushToken, global::Foundation.UnifiedApi.Request.PushToken.Builder>(internal__static_Foundation_UnifiedApi_Request_PushToken__Descriptor,
                new string[] { "DeviceInfo", "ClientVerify98GRootCertificates", "NotificationToken", });
        // A null return supplies no extension registry to the build.
        return null;
      };
      // Evaluating DeviceInfo.Descriptor forces that class to initialise first, so the dependency
      // passed in is already built.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          	global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
  }
}
