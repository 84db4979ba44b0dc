/*
 * Builds and holds the protocol buffer descriptor for the Signin request message, which depends on
 * the DeviceInfo file descriptor. The static constructor turns a long Base64 string into the
 * serialized descriptor bytes and asks the library to build the file from them. The library hands
 * the result to the assigner delegate, which sets the static descriptor, selects the message type
 * and builds the field accessor table that the Signin message and its Builder use for
 * reflection-based field access.
 */
#region Designer generated code
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Request.Proto {
  #region Messages
  #endregion

  #region Services
  #endregion

  #region Static variables
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Signin {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Set to the message descriptor during static construction and then passed to the accessor
    /// table, so the table and this field describe the same message.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Foundation_UnifiedApi_Messages_Signin_Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signin, global::Foundation.UnifiedApi.Request.Signin.Builder> internal__static_Foundation_UnifiedApi_Messages_Signin__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// The runtime runs this constructor once per application domain, before the first access to
    /// Descriptor or to any of the internal fields.
    /// </summary>
    static Signin() {
      // A malformed string would make Convert.FromBase64String throw a FormatException, and the
      // class would then fail to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "ChBTaWduaW5Ccm8ucHJvdG8SJEZvdW5kYXRpb24uVW5pZmllZEFwaS5NZXNz" +
          "YWdlcxoQRGV2aWNlSW5mb0Jyby5wcm90byLHAQoGU2lnbmluEisKBWVtYWls" +
          "GAEgASgJQhyCNxkICBABGhFAW2EtekEtWjAtOV8rXC0uXStcLlxcAhIQCghw" +
          "bGF0Zm9ybRgDIAEoCRIhCglkZXZpY2VfaWQYBSABKAsyDi5EZXZpY2VJbmZv" +
          "LklEEisKEG5vdGlmaWNhdGlvbl9rZXkYBiABKAlCEYI3DggBEAEqBmEtekEt" +
          "WjJCMUABSihhLXpBLVowLTktXCsvPV1cXC9cXC1fOlwuISRcKiwmXH4hXCNc" +
          "XFwnKUpFCAEQARrOAQEAAAECAAACBAAABAcAAAgPAAAIHwAACD8AAAh/AAAI" +
          "/wABCf8AAQr/AAEL/wABDP8AAQ3/AAIP/wACH/8AAj//AAJ//wACgwECjwEC" +
          "nwECrwECvwECzwECbxIsCgVlbWFpbBoieyJwYXR0ZXJuIjogIl5bYS16QS1a" +
          "MC05XytcLS5dK1wuW2Etel0qJCIsICJ0YWdEZXNjcmlwdGlvbiI6ICJ2YWxp" +
          "ZCBFbWFpbCJ9ElUKEG5vdGlmaWNhdGlvbl9rZXkSQXsicGF0dGVybiI6ICJe" +
          "W2EtekEtWjAtOVwrXC89XF1cXC9cXFwtXzpcLlwhJFwqLFwmfFwjXFxcXCld" +
          "KiQiLCAibGVuZ3RoIjogMTAwLCAidGFnRGVzY3JpcHRpb24iOiAidmFsaWQg" +
          "Tm90aWZpY2F0aW9uIEtleSJ9QjBRcHJvdG9zL1VuaWZpZWRBcGkvUmVxdWVz" +
          "dC5Qcm90by9TaWduaW5Ccm8ucHJvdG8="
          );
      // The library calls this delegate while building the file, so every field it assigns is
      // ready once the build call returns.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Descriptor returns the field set on the previous line, so that assignment has to come
        // first.
        internal__static_Foundation_UnifiedApi_Messages_Signin_Descriptor = Descriptor.MessageTypes[0];
        // The three names, Email, Platform and DeviceId, are matched to the descriptor's fields in
        // order.
        internal__static_Foundation_UnifiedApi_Messages_Signin__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Request.Signin, global::Foundation.UnifiedApi.Request.Signin.Builder>(internal__static_Foundation_UnifiedApi_Messages_Signin_Descriptor,
                new string[] { "Email", "Platform", "DeviceId", });
        // Returning null supplies no extension registry, so the library keeps the descriptor it
        // has already built and does not parse it again.
        return null;
      };
      // The dependency array lists DeviceInfo's descriptor, and evaluating it first initializes
      // the DeviceInfo class.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.UnifiedApi.Request.Proto.DeviceInfo.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
