/*
 * Builds, once per process, the protocol buffer descriptors for a Config response message and its
 * nested PaymentPopup and Product types. The static constructor decodes base64 text into
 * descriptor bytes and hands them, with the descriptors of the files it depends on, to the
 * library's file builder. The builder calls back into an assigner delegate, which stores the root
 * file descriptor and then the message descriptors and field accessor tables in the static fields.
 * The message classes read these shared fields, so any first use of Config runs the constructor
 * before they are read.
 */
#pragma warning disable 1591, 0612, 0618
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Response.Proto {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Config {
    #region Static variables
    /// <summary>
    /// Null until the assigner in the static constructor runs; the message classes read it and its
    /// accessor table through these internal fields.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_foundation_unified_api_response_Config__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config, global::Foundation.UnifiedApi.Response.Config.Builder> internal__static_foundation_unified_api_response_Config__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_foundation_unified_api_response_Config_PaymentPopup__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup, global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Builder> internal__static_foundation_unified_api_response_Config_PaymentPopup__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_foundation_unified_api_response_Config_Product__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config.Types.Product, global::Foundation.UnifiedApi.Response.Config.Types.Product.Builder> internal__static_foundation_unified_api_response_Config_Product__FieldAccessorTable;
    #endregion
    #region Extensions
    /// <summary>
    /// Leaves the passed registry unchanged, so calling it has no effect.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    private static pbd::FileDescriptor descriptor;
    /// <summary>
    /// Reading this property first runs the static constructor, so the returned descriptor is
    /// already set by the assigner.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return descriptor;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Config() {
      // The concatenated base64 text decodes to the serialized descriptor for this file, which the
      // library parses into message and field descriptors.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxDb25maWcucHJvdG8SIWZvdW5kYXRpb24udW5pZmllZF9hcGkucmVzcG9u",
            "c2UaFlJlc3BvbnNlU3RhdHVzLnByb3RvGg9Db25maWdJb3MucHJvdG8aE0Nv",
            "bmZpZ0FuZHJvaWQucHJvdG8aE0NvbmZpZ1dpbmRvd3MucHJvdG8ikQIKBkNv",
            "bmZpZxJTCg5fcmVzcG9uc2Vfc3RhdHVzGAEgASgLMjsuZm91bmRhdGlvbi51",
            "bmlmaWVkX2FwaS5yZXNwb25zZS5SZXNwb25zZVN0YXR1c0icAQoOX3BheW1l",
            "bnRfcG9wdXAYAyABKAsyhAEuZm91bmRhdGlvbi51bmlmaWVkX2FwaS5yZXNw",
            "b25zZS5Db25maWcuUGF5bWVudFBvcHVwGkMKDVBheW1lbnRQb3B1cBI1Cgxf",
            "ZW5jX21haWxfdXJsGAEgASgLMh8uZm91bmRhdGlvbi5jb21tb24uRW5jcnlw",
            "dGVkX1VybBrZAQoHUHJvZHVjdBJCChpfXzIwMTVfbm92X3BsYW5fbW9udGhs",
            "eV9wcmljZRgBIAEoCzIeLmZvdW5kYXRpb24uY29tbW9uLkRvdWJsZV9WYWx1",
            "ZRJICh1fXzIwMTVfbm92X3BsYW5fbW9udGhseV9wcmljZRgCIAEoCzIhLmZv",
            "dW5kYXRpb24uY29tbW9uLkVuY3J5cHRlZF9Eb3VibGVfVmFsdWUyxAUKDENv",
            "bmZpZ1NlcnZpY2USmQEKCkdldENvbmZpZ3MSNi5mb3VuZGF0aW9uLnVuaWZp",
            "ZWRfYXBpLnJlcXVlc3QuR2V0Q29uZmlnc1JlcXVlc3QaLy5mb3VuZGF0aW9u",
            "LnVuaWZpZWRfYXBpLnJlc3BvbnNlLkNvbmZpZ1Jlc3BvbnNlIgw4Noj1kKqi",
            "BgIQABKaAQoLR2V0SW9zQ29uZmlnEjcuZm91bmRhdGlvbi51bmlmaWVkX2Fw",
            "aS5yZXF1ZXN0LkdldElvc0NvbmZpZ1JlcXVlc3QaLy5mb3VuZGF0aW9uLnVu",
            "aWZpZWRfYXBpLnJlc3BvbnNlLkNvbmZpZ1Jlc3BvbnNlIg44lY3LlaKiBgIQ",
            "BRKeAQoPR2V0QW5kcm9pZENvbmZpZxI7LmZvdW5kYXRpb24udW5pZmllZF9h",
            "cGkucmVxdWVzdC5HZXRBbmRyb2lkQ29uZmlnUmVxdWVzdBovLmZvdW5kYXRp",
            "b24udW5pZmllZF9hcGkucmVzcG9uc2UuQ29uZmlnUmVzcG9uc2UiEJWNy5Wi",
            "IgoIGgZhbmRyb2kSngEKD0dldFdpbmRvd3NDb25maWcSOy5mb3VuZGF0aW9u",
            "LnVuaWZpZWRfYXBpLnJlcXVlc3QuR2V0V2luZG93c0NvbmZpZ1JlcXVlc3Qa",
            "Ly5mb3VuZGF0aW9uLnVuaWZpZWRfYXBpLnJlc3BvbnNlLkNvbmZpZ1Jlc3Bv",
            "bnNlIhCVjcuVoiIKCgZ3aW5kb3dzQh9IAj0uLi4uO3RoaXJkcGFydHkvcHJv",
            "dG8vYnVpbGQvY3M="));
      // Runs inside the file builder once the root descriptor exists, so every index lookup below
      // works on the fully linked descriptor tree.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Position 0 of the top-level message list is taken to be Config; the lookups below depend
        // on this order in the encoded descriptor.
        internal__static_foundation_unified_api_response_Config__Descriptor = Descriptor.MessageTypes[0];
        // Pairs each property name with a descriptor field by position, so the first name goes to
        // the first field and the second to the second.
        internal__static_foundation_unified_api_response_Config__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config, global::Foundation.UnifiedApi.Response.Config.Builder>(internal__static_foundation_unified_api_response_Config__Descriptor,
                new string[] { "ResponseStatus", "PaymentPopup", });
        // Nested types are indexed by declaration order, with PaymentPopup at position 0 inside
        // Config.
        internal__static_foundation_unified_api_response_Config_PaymentPopup__Descriptor = internal__static_foundation_unified_api_response_Config__Descriptor.NestedTypes[0];
        internal__static_foundation_unified_api_response_Config_PaymentPopup__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup, global::Foundation.UnifiedApi.Response.Config.Types.PaymentPopup.Builder>(internal__static_foundation_unified_api_response_Config_PaymentPopup__Descriptor,
                new string[] { "EncMailUrl", });
        // Product is the second nested type of Config, so it sits at index 1 of the same list.
        internal__static_foundation_unified_api_response_Config_Product__Descriptor = internal__static_foundation_unified_api_response_Config__Descriptor.NestedTypes[1];
        internal__static_foundation_unified_api_response_Config_Product__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.UnifiedApi.Response.Config.Types.Product, global::Foundation.UnifiedApi.Response.Config.Types.Product.Builder>(internal__static_foundation_unified_api_response_Config_Product__Descriptor,
                new string[] { "_2015NovPlanMonthlyPrice", "_2015NovPlanMonthlyPrice", });
        // Returning null tells the builder that no extension registry is needed to read the
        // descriptor bytes again.
        return null;
      };
      // Reading each dependency's Descriptor property runs that class's static constructor first,
      // so the files this one refers to are built before it is.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] { global::Foundation.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, global::Foundation.UnifiedApi.Response.Proto.ConfigIos.Descriptor, global::Foundation.UnifiedApi.Response.Proto.ConfigAndroid.Descriptor, global::Foundation.UnifiedApi.Response.Proto.ConfigWindows.Descriptor, }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
