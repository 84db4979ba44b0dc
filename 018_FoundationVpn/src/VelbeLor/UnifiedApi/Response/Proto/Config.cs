#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto {
  #region Messages
  /// <summary>
  /// Marked as non user code so the debugger steps over it; the class is static and only holds
  /// descriptor state shared by the whole AppDomain.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Config {
    #region Static variables
    /// <summary>
    /// Descriptor of the top-level Config message, message 0 of the file; it is set inside the
    /// assigner, not at declaration.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_Config__Descriptor;
    /// <summary>
    /// Pairs the eight Config fields with properties by position, so the first field maps to
    /// ResponseStatus and the eighth to Server.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Builder> internal__static_proto_api_response_Config__FieldAccessorTable;
    /// <summary>
    /// Descriptor of PaymentPopup, the first message nested inside Config.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_Config_PaymentPopup__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.PaymentPopup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.PaymentPopup.Builder> internal__static_proto_api_response_Config_PaymentPopup__FieldAccessorTable;
    /// <summary>
    /// Descriptor of Product, the second message nested inside Config.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_proto_api_response_Config_Product__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.Product, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.Product.Builder> internal__static_proto_api_response_Config_Product__FieldAccessorTable;
    #endregion
    #region Extensions
    /// <summary>
    /// The body is empty, so calling it leaves the registry unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static field info
    /// <summary>
    /// Reading this from outside runs the static constructor first if it has not yet run, so
    /// callers receive the built file descriptor.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    static Config() {
      // Serialized file descriptor, stored as base64 literals joined before decoding. The bytes
      // must stay as they are, because the names and indexes used in the assigner are matched
      // against them.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch9wcm90by9hcGkvcmVzcG9uc2UvQ29uZmlnLnByb3RvEhJwcm90by5hcGku",
            "cmVzcG9uc2UaHnByb3RvL2FwaS9SZXNwb25zZVN0YXR1cy5wcm90bxoicHJv",
            "dG8vYXBpL3Jlc3BvbnNlL0NvbmZpZ0lvcy5wcm90bxomcHJvdG8vYXBpL3Jl",
            "c3BvbnNlL0NvbmZpZ0FuZHJvaWQucHJvdG8aJnByb3RvL2FwaS9yZXNwb25z",
            "ZS9Db25maWdXaW5kb3dzLnByb3RvIqkNCgZDb25maWcSMQoOUmVzcG9uc2VT",
            "dGF0dXMYASACKAsyGS5wcm90by5hcGkuUmVzcG9uc2VTdGF0dXMSRAoTUGF5",
            "bWVudFBvcHVwR2VuZXJhbBgCIAEoCzInLnByb3RvLmFwaS5yZXNwb25zZS5D",
            "b25maWcuUGF5bWVudFBvcHVwEkIKEVBheW1lbnRQb3B1cE9wdGluGAMgASgL",
            "MicucHJvdG8uYXBpLnJlc3BvbnNlLkNvbmZpZy5QYXltZW50UG9wdXASMAoJ",
            "Q29uZmlnSW9zGAQgASgLMh0ucHJvdG8uYXBpLnJlc3BvbnNlLkNvbmZpZ0lv",
            "cxI4Cg1Db25maWdBbmRyb2lkGAUgASgLMiEucHJvdG8uYXBpLnJlc3BvbnNl",
            "LkNvbmZpZ0FuZHJvaWQSOAoNQ29uZmlnV2luZG93cxgGIAEoCzIhLnByb3Rv",
            "LmFwaS5yZXNwb25zZS5Db25maWdXaW5kb3dzEjQKCFByb2R1Y3RzGAcgAygL",
            "MiIucHJvdG8uYXBpLnJlc3BvbnNlLkNvbmZpZy5Qcm9kdWN0Eg4KBlNlcnZl",
            "chgIIAEoCRqrAQoMUGF5bWVudFBvcHVwEgsKA3VybBgBIAIoCRINCgV3aWR0",
            "aBgCIAIoDRIOCgZoZWlnaHQYAyACKA0SFgoOY29ybmVyc19yYWRpdXMYBCAC",
            "KA0SOgoEdHlwZRgFIAIoDjIsLnByb3RvLmFwaS5yZXNwb25zZS5Db25maWcu",
            "UGF5bWVudFBvcHVwLlR5cGUiGwoEVHlwZRIJCgVQT1BVUBABEggKBFBBR0UQ",
            "AhrHCAoHUHJvZHVjdBIKCgJJZBgBIAIoCRIPCgdCYXRjaElkGAIgAigNEhAK",
            "CFZlbmRvcklkGAMgAigNEjwKBFR5cGUYBCACKA4yLi5wcm90by5hcGkucmVz",
            "cG9uc2UuQ29uZmlnLlByb2R1Y3QuUHJvZHVjdFR5cGUSDQoFT3JkZXIYBSAC",
            "KA0SRAoMcGF5bWVudF90eXBlGAYgAigOMi4ucHJvdG8uYXBpLnJlc3BvbnNl",
            "LkNvbmZpZy5Qcm9kdWN0LlBheW1lbnRUeXBlEhQKDFZlbmRvclBsYW5JZBgH",
            "IAEoDRJGCg1kdXJhdGlvbl91bml0GAggASgOMi8ucHJvdG8uYXBpLnJlc3Bv",
            "bnNlLkNvbmZpZy5Qcm9kdWN0LkR1cmF0aW9uVW5pdBIYChBEdXJhdGlvblVu",
            "aXRzTnVtGAkgASgNEhAKCEN1cnJlbmN5GAogASgJEhIKClByaWNlVG90YWwY",
            "CyABKAkSFQoNUHJpY2VQZXJNb250aBgMIAEoCRIVCg1QcmljZVRvdGFsUmF3",
            "GA0gASgJEhgKEFByaWNlUGVyTW9udGhSYXcYDiABKAkSEwoLU2F2ZVBlcmNl",
            "bnQYDyABKAkSFwoPRGlzY291bnRQZXJjZW50GBAgASgJEhUKDU9sZFByaWNl",
            "VG90YWwYESABKAkSGAoQT2xkUHJpY2VUb3RhbFJhdxgSIAEoCRIYChBPbGRQ",
            "cmljZVBlck1vbnRoGBMgASgJEhsKE09sZFByaWNlUGVyTW9udGhSYXcYFCAB",
            "KAkSDQoFVGl0bGUYFSABKAkSEwoLRGVzY3JpcHRpb24YFiABKAkSFAoMSXNP",
            "cHRpblRyaWFsGBcgASgIEk8KFk9wdGluVHJpYWxEdXJhdGlvblVuaXQYGCAB",
            "KA4yLy5wcm90by5hcGkucmVzcG9uc2UuQ29uZmlnLlByb2R1Y3QuRHVyYXRp",
            "b25Vbml0EiIKGk9wdGluVHJpYWxEdXJhdGlvblVuaXRzTnVtGBkgASgNEhUK",
            "DUlzTW9zdFBvcHVsYXIYGiABKAgSEwoLSXNCZXN0UHJpY2UYGyABKAgSEQoJ",
            "TGlua1RvV2ViGBwgASgJEg8KB1NjcmVlbnMYHSADKAkSGAoQSnNvbkN1c3Rv",
            "bVBhcmFtcxgeIAEoCRIVCg1Jc1VuaXF1ZU9mZmVyGB8gASgIEhQKDER1cmF0",
            "aW9uTmFtZRggIAEoCSJDCgtQcm9kdWN0VHlwZRIJCgVFTElURRABEgkKBVNQ",
            "RUVEEAISEwoPRVhUUkFfNV9ERVZJQ0VTEAMSCQoFVFVSQk8QBCJECgxEdXJh",
            "dGlvblVuaXQSBwoDREFZEAESCAoEV0VFSxACEgkKBU1PTlRIEAMSCAoEWUVB",
            "UhAEEgwKCExJRkVUSU1FEAUiLQoLUGF5bWVudFR5cGUSDAoIT05FX1RJTUUQ",
            "ARIQCgxTVUJTQ1JJUFRJT04QAg=="));
      // The library invokes this callback once the FileDescriptor is built from the bytes. It is
      // the only place where the static fields get values.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // Reads Descriptor rather than root, which works only because the previous line already
        // stored root; swapping the two lines would index into null.
        internal__static_proto_api_response_Config__Descriptor = Descriptor.MessageTypes[0];
        // The order of the names must follow the field order in the descriptor: each name is
        // paired with the field at the same index. Inserting a name in the middle would shift
        // every later property onto the wrong field.
        internal__static_proto_api_response_Config__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Builder>(internal__static_proto_api_response_Config__Descriptor,
                new string[] { "ResponseStatus", "PaymentPopupGeneral", "PaymentPopupOptin", "ConfigIos", "ConfigAndroid", "ConfigWindows", "Products", "Server", });
        // Nested types are indexed in declaration order. Index 0 gives PaymentPopup, whose table
        // below names its five fields Url through Type.
        internal__static_proto_api_response_Config_PaymentPopup__Descriptor = internal__static_proto_api_response_Config__Descriptor.NestedTypes[0];
        internal__static_proto_api_response_Config_PaymentPopup__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.PaymentPopup, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.PaymentPopup.Builder>(internal__static_proto_api_response_Config_PaymentPopup__Descriptor,
                new string[] { "Url", "Width", "Height", "CornersRadius", "Type", });
        // Index 1 gives Product; if the nested messages were reordered in the descriptor, these
        // two indexes would pair each accessor table with the wrong message.
        internal__static_proto_api_response_Config_Product__Descriptor = internal__static_proto_api_response_Config__Descriptor.NestedTypes[1];
        // Thirty-two property names, one per Product field in descriptor order, from Id first to
        // DurationName last.
        internal__static_proto_api_response_Config_Product__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.Product, global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config.Types.Product.Builder>(internal__static_proto_api_response_Config_Product__Descriptor,
                new string[] { "Id", "BatchId", "VendorId", "Type", "Order", "PaymentType", "VendorPlanId", "DurationUnit", "DurationUnitsNum", "Currency", "PriceTotal", "PricePerMonth", "PriceTotalRaw", "PricePerMonthRaw", "SavePercent", "DiscountPercent", "OldPriceTotal", "OldPriceTotalRaw", "OldPricePerMonth", "OldPricePerMonthRaw", "Title", "Description", "IsOptinTrial", "OptinTrialDurationUnit", "OptinTrialDurationUnitsNum", "IsMostPopular", "IsBestPrice", "LinkToWeb", "Screens", "JsonCustomParams", "IsUniqueOffer", "DurationName", });
        // Returning null supplies no extension registry, which matches the empty
        // RegisterAllExtensions.
        return null;
      };
      // Builds the file descriptor and resolves its references to other proto files through the
      // dependency array. Reading each Descriptor property here runs that class's static
      // constructor first, so ResponseStatus, ConfigIos, ConfigAndroid and ConfigWindows are all
      // built before Config. The array must list the same files, in the same order, as the
      // serialized descriptor's dependency list, or building fails.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ResponseStatus.Descriptor, 
          global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigIos.Descriptor, 
          global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigAndroid.Descriptor, 
          global::Foundation.Vpn.VelbeLor.UnifiedApi.Response.Proto.ConfigWindows.Descriptor, 
          }, assigner);
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
