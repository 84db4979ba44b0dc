using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using proxy = global::Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Foundation.UnifiedApi.Rpc {
  /// <summary>Holder for reflection information generated from the proto file.</summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.8.0")]
  internal static class UnifiedApiReflection {

    #region Descriptor
    /// <summary>File descriptor.</summary>
    public static proxy::FileDescriptor Descriptor {
      // Message and enum descriptors of this schema are reached through this property. The first
      // read triggers the decoding in the static constructor.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field, so Descriptor never returns null once the
    /// class has initialized. Every caller shares this one instance.
    /// </summary>
    private static proxy::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor once per application domain, before the first use of
    /// Descriptor or any static method, and other threads wait until it finishes. If it throws, the
    /// class stays unusable for the life of the domain. Every later access, IsGenerated included,
    /// then throws a TypeInitializationException.
    /// </summary>
    static UnifiedApiReflection() {
      // Splitting the Base64 text across several literals does not change the decoded bytes, but
      // the pieces must stay in this order. The bytes are the serialized schema, so any edit
      // changes or corrupts it. A character outside the Base64 alphabet, or a total length that is
      // not valid, makes FromBase64String throw a FormatException. That exception then surfaces as
      // a TypeInitializationException on the first use of this class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChF1bmlmaWVkX2FwaS5wcm90bxIHc2FwaS52MRofZ29vZ2xlL3Byb3RvYnVm",
            "L3RpbWVzdGFtcC5wcm90byLYAgoKRGV2aWNlSW5mbxINCgVUb2tlbhgBIAEo",
            "CRIMCgRIYXNoGAIgASgJEhcKD0JuUHJveHlEZXZpY2VJZBgDIAEoCRISCgpB",
            "cHBWZXJzaW9uGAQgASgFEhMKC1BhY2thZ2VOYW1lGAUgASgJEhAKCExhbmd1",
            "YWdlGAYgASgJEg8KB0NoYW5uZWwYByABKAkSDAoETWFrZRgIIAEoCRINCgVN",
            "b2RlbBgJIAEoCRIOCgZPc05hbWUYCiABKAkSLgoIcGxhdGZvcm0YCyABKA4y",
            "HC5zYXBpLnYxLkRldmljZUluZm8uUGxhdGZvcm0SEAoIVGltZXpvbmUYDCAB",
            "KAkiWQoIUGxhdGZvcm0SFgoSVU5ERUZJTkVEX1BsYXRmb3JtEAASCwoHV0lO",
            "RE9XUxABEgcKA0lPUxACEgsKB0FORFJPSUQQAxIHCgNNQUMQBBIJCgVMSU5V",
            "WBAFIlkKDVNpZ25pblJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNh",
            "cGkudjEuRGV2aWNlSW5mbxINCgVFbWFpbBgCIAEoCRIQCghQYXNzd29yZBgD",
            "IAEoCSK0AgoOUmVzcG9uc2VTdGF0dXMSDwoHU3VjY2VzcxgBIAEoCBIwCglF",
            "cnJvckNvZGUYAiABKA4yHS5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzLkVycm5v",
            "EhQKDEVycm9yTWVzc2FnZRgDIAEoCSLIAQoFRXJybm8SDAoITk9fRVJST1IQ",
            "ABIRCg1FUlJfV1JPTkdfVVJMEAESEQoNRVJSX1dST05HX1BXRBACEhYKEkVS",
            "Ul9BQ0NPVU5UX0VYSVNUUxADEhYKEkVSUl9BQ0NPVU5UX0xPQ0tFRBAEEgsK",
            "B0VSUl9UT1MQBRIfChtFUlJfQUNDT1VOVF9ORUVEX0FDVElWQVRJT04QBhIW",
            "ChJFUlJfTkVUX0NPTk5FQ1RJT04QCxIVChFFUlJfSU5WQUxJRF9UT0tFThAM",
            "IsQCCgxCdW5kbGVDb25maWcSNQoEQXBwcxgBIAMoCzInLnNhcGkudjEuQnVu",
            "ZGxlQ29uZmlnLkJ1bmRsZUFwcGxpY2F0aW9uGtQBChFCdW5kbGVBcHBsaWNh",
            "dGlvbhIKCgJJZBgBIAEoCRINCgVUaXRsZRgCIAEoCRITCgtEZXNjcmlwdGlv",
            "bhgDIAEoCRIQCghEZWVwbGluaxgEIAEoCRITCgtSZXBvcnRpbmdJZBgFIAEo",
            "CRINCgVJc05ldxgGIAEoCBISCgpJc1JlZGVlbWVkGAcgASgIEhEKCVJlZGVl",
            "bVVybBgIIAEoCRIVCg1QcmljZVBlck1vbnRoGAkgASgJEhsKE0RhdGFDb250",
            "cmFjdFZlcnNpb24YCiABKAUiJgoKQnVuZGxlVHlwZRIYChRVTkRFRklORURf",
            "QnVuZGxlVHlwZRAAIlgKB1BhY2thZ2USCgoCSWQYASABKAkSDAoETmFtZRgC",
            "IAEoCRIWCg5FeHBpcmF0aW9uVGltZRgDIAEoAxIbChNEYXRhQ29udHJhY3RW",
            "ZXJzaW9uGAQgASgFInkKCEtleVZhbHVlEgsKA0tleRgBIAEoCRINCgVWYWx1",
            "ZRgCIAEoCRIsCghkYXRhVHlwZRgDIAEoDjIaLnNhcGkudjEuS2V5VmFsdWUu",
            "RGF0YVR5cGUiIwoIRGF0YVR5cGUSCgoGU1RSSU5HEAASCwoHSU5URUdFUhAB",
            "Il8KCVRpbWVSYW5nZRIpCgVTdGFydBgBIAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5UaW1lc3RhbXASJwoDRW5kGAIgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRp",
            "bWVzdGFtcCKrAgoNV2Via2l0VHJpZ2dlchI2CgRUeXBlGAEgASgOMiguc2Fw",
            "aS52MS5XZWJraXRUcmlnZ2VyLldlYmtpdFRyaWdnZXJUeXBlEgsKA1VybBgC",
            "IAEoCRIQCghJbnRlcnZhbBgDIAEoBRIOCgZUZXN0SWQYBCABKAkSEQoJVGVz",
            "dEdyb3VwGAUgASgJIp8BChFXZWJraXRUcmlnZ2VyVHlwZRIfChtVTkRFRklO",
            "RURfV2Via2l0VHJpZ2dlclR5cGUQABISCg5PTl9MQVVOQ0hfRlJFRRABEhUK",
            "EU9OX0xBVU5DSF9QUkVNSVVNEAISJwojT05fU1VCU0NSSVBUSU9OX0NBTkNF",
            "TF9CWV9BUFBfU1RPUkUQAxIVChFPTl9NQU5VQUxfQ09OTkVDVBAEIgsKCVBh",
            "cnRuZXJBZCINCgtVc2VyU2V0dGluZyKjAQoKVXNlclN0YXR1cxIiCghQYWNr",
            "YWdlcxgBIAMoCzIQLnNhcGkudjEuUGFja2FnZRINCgVGbGFncxgCIAEoBRIm",
            "CgtFeHBlcmltZW50cxgDIAMoCzIRLnNhcGkudjEuS2V5VmFsdWUSKwoMQnVu",
            "ZGxlQ29uZmlnGAQgASgLMhUuc2FwaS52MS5CdW5kbGVDb25maWcSDQoFTG9n",
            "aW4YBSABKAkimgEKDlNpZ25pblJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVz",
            "GAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cxInCgpVc2VyU3RhdHVz",
            "GAIgASgLMhMuc2FwaS52MS5Vc2VyU3RhdHVzEg0KBVRva2VuGAMgASgJEgsK",
            "A0pXVBgEIAEoCRISCgpKV1RSZWZyZXNoGAUgASgJIlAKFlNpZ25pbldpdGhU",
            "b2tlblJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2",
            "aWNlSW5mbxINCgVUb2tlbhgCIAEoCSKCAQoXU2lnbmluV2l0aFRva2VuUmVz",
            "cG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3Bv",
            "bnNlU3RhdHVzEicKClVzZXJTdGF0dXMYAiABKAsyEy5zYXBpLnYxLlVzZXJT",
            "dGF0dXMSDQoFVG9rZW4YAyABKAkiOQoOU2lnbm91dFJlcXVlc3QSJwoKRGV2",
            "aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbyJ6Cg9TaWdub3V0",
            "UmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJl",
            "c3BvbnNlU3RhdHVzEicKClVzZXJTdGF0dXMYAiABKAsyEy5zYXBpLnYxLlVz",
            "ZXJTdGF0dXMSDQoFVG9rZW4YAyABKAkiOAoNQ29uZmlnUmVxdWVzdBInCgpE",
            "ZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvIjcKDUNvbmZp",
            "Z1dpbmRvd3MSJgoLRXhwZXJpbWVudHMYASADKAsyES5zYXBpLnYxLktleVZh",
            "bHVlIq0QCg5Db25maWdSZXNwb25zZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEo",
            "CzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSLQoNQ29uZmlnV2luZG93cxgG",
            "IAEoCzIWLnNhcGkudjEuQ29uZmlnV2luZG93cxIxCghQcm9kdWN0cxgHIAMo",
            "CzIfLnNhcGkudjEuQ29uZmlnUmVzcG9uc2UuUHJvZHVjdBIOCgZTZXJ2ZXIY",
            "CCABKAkSQgoQY3JlZGl0Q2FyZENvbmZpZxgJIAEoCzIoLnNhcGkudjEuQ29u",
            "ZmlnUmVzcG9uc2UuQ3JlZGl0Q2FyZENvbmZpZxI0CglHcHJDb25maWcYCiAB",
            "KAsyIS5zYXBpLnYxLkNvbmZpZ1Jlc3BvbnNlLkdQUkNvbmZpZxI6Cgx2cG5T",
            "ZGtDb25maWcYDCABKAsyJC5zYXBpLnYxLkNvbmZpZ1Jlc3BvbnNlLlZwblNk",
            "a0NvbmZpZxIUCgxTZGtCbGFja2xpc3QYDSADKAkSDwoHQ2hhdFVybBgOIAEo",
            "CRIuCg5XZWJraXRUcmlnZ2VycxgPIAMoCzIWLnNhcGkudjEuV2Via2l0VHJp",
            "Z2dlchqhCQoHUHJvZHVjdBIKCgJJZBgBIAEoCRIPCgdCYXRjaElkGAIgASgN",
            "EhAKCFZlbmRvcklkGAMgASgNEjkKBFR5cGUYBCABKA4yKy5zYXBpLnYxLkNv",
            "bmZpZ1Jlc3BvbnNlLlByb2R1Y3QuUHJvZHVjdFR5cGUSDQoFT3JkZXIYBSAB",
            "KA0SQAoLcGF5bWVudFR5cGUYBiABKA4yKy5zYXBpLnYxLkNvbmZpZ1Jlc3Bv",
            "bnNlLlByb2R1Y3QuUGF5bWVudFR5cGUSFAoMVmVuZG9yUGxhbklkGAcgASgN",
            "EkIKDGR1cmF0aW9uVW5pdBgIIAEoDjIsLnNhcGkudjEuQ29uZmlnUmVzcG9u",
            "c2UuUHJvZHVjdC5EdXJhdGlvblVuaXQSGAoQRHVyYXRpb25Vbml0c051bRgJ",
            "IAEoDRIQCghDdXJyZW5jeRgKIAEoCRISCgpQcmljZVRvdGFsGAsgASgJEhUK",
            "DVByaWNlUGVyTW9udGgYDCABKAkSFQoNUHJpY2VUb3RhbFJhdxgNIAEoCRIY",
            "ChBQcmljZVBlck1vbnRoUmF3GA4gASgJEhMKC1NhdmVQZXJjZW50GA8gASgJ",
            "EhcKD0Rpc2NvdW50UGVyY2VudBgQIAEoCRIVCg1PbGRQcmljZVRvdGFsGBEg",
            "ASgJEhgKEE9sZFByaWNlVG90YWxSYXcYEiABKAkSGAoQT2xkUHJpY2VQZXJN",
            "b250aBgTIAEoCRIbChNPbGRQcmljZVBlck1vbnRoUmF3GBQgASgJEg0KBVRp",
            "dGxlGBUgASgJEhMKC0Rlc2NyaXB0aW9uGBYgASgJEhQKDElzT3B0aW5Ucmlh",
            "bBgXIAEoCBJMChZPcHRpblRyaWFsRHVyYXRpb25Vbml0GBggASgOMiwuc2Fw",
            "aS52MS5Db25maWdSZXNwb25zZS5Qcm9kdWN0LkR1cmF0aW9uVW5pdBIiChpP",
            "cHRpblRyaWFsRHVyYXRpb25Vbml0c051bRgZIAEoDRIVCg1Jc01vc3RQb3B1",
            "bGFyGBogASgIEhMKC0lzQmVzdFByaWNlGBsgASgIEhEKCUxpbmtUb1dlYhgc",
            "IAEoCRIPCgdTY3JlZW5zGB0gAygJEhgKEEpzb25DdXN0b21QYXJhbXMYHiAB",
            "KAkSFQoNSXNVbmlxdWVPZmZlchgfIAEoCBIUCgxEdXJhdGlvbk5hbWUYICAB",
            "KAkSFAoMRHVyYXRpb25EYXlzGCEgASgJIl4KC1Byb2R1Y3RUeXBlEhkKFVVO",
            "REVGSU5FRF9Qcm9kdWN0VHlwZRAAEgkKBUVMSVRFEAESCQoFU1BFRUQQAhIT",
            "Cg9FWFRSQV81X0RFVklDRVMQAxIJCgVUVVJCTxAEIkgKC1BheW1lbnRUeXBl",
            "EhkKFVVOREVGSU5FRF9QYXltZW50VHlwZRAAEgwKCE9ORV9USU1FEAESEAoM",
            "U1VCU0NSSVBUSU9OEAIiYAoMRHVyYXRpb25Vbml0EhoKFlVOREVGSU5FRF9E",
            "dXJhdGlvblVuaXQQABIHCgNEQVkQARIICgRXRUVLEAISCQoFTU9OVEgQAxII",
            "CgRZRUFSEAQSDAoITElGRVRJTUUQBRrMAQoQQ3JlZGl0Q2FyZENvbmZpZxJD",
            "Cghmb3JtVHlwZRgBIAEoDjIxLnNhcGkudjEuQ29uZmlnUmVzcG9uc2UuQ3Jl",
            "ZGl0Q2FyZENvbmZpZy5Gb3JtVHlwZRIXCg9TdHJpcGVQdWJsaWNLZXkYAiAB",
            "KAkiWgoIRm9ybVR5cGUSFgoSVU5ERUZJTkVEX0Zvcm1UeXBlEAASDQoJTE9O",
            "R19GT1JNEAESDgoKU0hPUlRfRk9STRACEhcKE1NIT1JUX0ZPUk1fV0lUSF9a",
            "SVAQAxpGCglHUFJDb25maWcSDwoHUHJpbWFyeRgBIAMoCRIOCgZCYWNrdXAY",
            "AiADKAkSGAoQRmVhdHVyZUJsYWNrbGlzdBgDIAMoCRqvAQoMVnBuU2RrQ29u",
            "ZmlnElgKEkF2YWlsYWJpbGl0eUNvbmZpZxgBIAEoCzI8LnNhcGkudjEuQ29u",
            "ZmlnUmVzcG9uc2UuVnBuU2RrQ29uZmlnLk5ldHdvcmtBdmFpbGFiaWxpdHlU",
            "ZXN0GkUKF05ldHdvcmtBdmFpbGFiaWxpdHlUZXN0EhYKDkNlcnRpZmljYXRl",
            "VXJsGAEgAygJEhIKCkNhcHRpdmVVcmwYAiADKAkimQIKCkNyZWRpdENhcmQS",
            "DgoGTnVtYmVyGAEgASgJEgsKA0N2bhgCIAEoCRIXCg9FeHBpcmF0aW9uTW9u",
            "dGgYAyABKA0SFgoORXhwaXJhdGlvblllYXIYBCABKA0SEgoKSG9sZGVyTmFt",
            "ZRgFIAEoCRIRCglGaXJzdE5hbWUYBiABKAkSEAoITGFzdE5hbWUYByABKAkS",
            "LAoHYWRkcmVzcxgIIAEoCzIbLnNhcGkudjEuQ3JlZGl0Q2FyZC5BZGRyZXNz",
            "GlYKB0FkZHJlc3MSEAoIQWRkcmVzc18YASABKAkSDAoEQ2l0eRgCIAEoCRIP",
            "CgdDb3VudHJ5GAMgASgJEg0KBVN0YXRlGAQgASgJEgsKA1ppcBgFIAEoCSLF",
            "AgoPUHVyY2hhc2VSZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsyEy5zYXBp",
            "LnYxLkRldmljZUluZm8SDwoHUGF5bG9hZBgCIAEoCRIzCgxQdXJjaGFzZVR5",
            "cGUYAyABKA4yHS5zYXBpLnYxLlB1cmNoYXNlUmVxdWVzdC5UeXBlEisKDkNy",
            "ZWRpdENhcmREYXRhGAQgASgLMhMuc2FwaS52MS5DcmVkaXRDYXJkEgwKBFBs",
            "YW4YBSABKAkSFAoMVmVuZG9yUGxhbklkGAYgASgJInIKBFR5cGUSEgoOVU5E",
            "RUZJTkVEX1R5cGUQABINCglBUFBfU1RPUkUQARIPCgtDUkVESVRfQ0FSRBAC",
            "EgoKBlBBWVBBTBADEg8KC0dPT0dMRV9QTEFZEAQSDQoJV0lOX1NUT1JFEAUS",
            "CgoGQU1BWk9OEAYicwoKVXBzZWxsRGF0YRIRCglTZXNzaW9uSWQYASABKAkS",
            "JgoEdHlwZRgCIAEoDjIYLnNhcGkudjEuVXBzZWxsRGF0YS5UeXBlEg4KBk1v",
            "bnRocxgDIAEoDSIaCgRUeXBlEhIKDlVOREVGSU5FRF9UeXBlEAAiiwUKEFB1",
            "cmNoYXNlUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBp",
            "LnYxLlJlc3BvbnNlU3RhdHVzEhgKEEFscmVhZHlQcm9jZXNzZWQYAiABKAgS",
            "JwoKVXNlclN0YXR1cxgDIAEoCzITLnNhcGkudjEuVXNlclN0YXR1cxINCgVU",
            "b2tlbhgEIAEoCRJACg5wdXJjaGFzZVN0YXR1cxgFIAEoDjIoLnNhcGkudjEu",
            "UHVyY2hhc2VSZXNwb25zZS5QdXJjaGFzZVN0YXR1cxInCgpVcHNlbGxEYXRh",
            "GAYgASgLMhMuc2FwaS52MS5VcHNlbGxEYXRhEhUKDVRyYW5zYWN0aW9uSWQY",
            "ByABKAkSFQoNRGVjbGluZVJlYXNvbhgIIAEoDRIMCgRXbElkGAkgASgJIswC",
            "Cg5QdXJjaGFzZVN0YXR1cxIcChhVTkRFRklORURfUHVyY2hhc2VTdGF0dXMQ",
            "ABILCgdTVUNDRVNTEAESCwoHREVDTElORRACEhgKFERFQ0xJTkVfU0VDT05E",
            "X09QVElOEAMSFQoRQUREUkVTU19SRVFVRVNURUQQBBIJCgVFUlJPUhAFEgsK",
            "B05PX1BMQU4QBhISCg5QTEFOX05PVF9GT1VORBAHEg4KCk5PX0NDX0RBVEEQ",
            "CBINCglCQURfRU1BSUwQCRIOCgpCQURfQ0NfTlVNEAoSDgoKQkFEX0NDX0NW",
            "ThALEhYKEkJBRF9DQ19IT0xERVJfTkFNRRAMEhMKD0JBRF9DQ19FWFBfWUVB",
            "UhANEhQKEEJBRF9DQ19FWFBfTU9OVEgQDhIWChJSRVNUUklDVEVEX0NPVU5U",
            "UlkQDxILCgdCQURfWklQEBAi4AEKFVVwc2VsbFB1cmNoYXNlUmVxdWVzdBIn",
            "CgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEhcKD1Vw",
            "c2VsbFNlc3Npb25JZBgCIAEoCRIsCgpVcHNlbGxUeXBlGAMgASgOMhguc2Fw",
            "aS52MS5VcHNlbGxEYXRhLlR5cGUSNQoGb3B0aW9uGAQgASgOMiUuc2FwaS52",
            "MS5VcHNlbGxQdXJjaGFzZVJlcXVlc3QuT3B0aW9uIiAKBk9wdGlvbhIKCgZy",
            "ZWplY3QQABIKCgZhY2NlcHQQASLHAQoWVXBzZWxsUHVyY2hhc2VSZXNwb25z",
            "ZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VT",
            "dGF0dXMSDQoFRXJyb3IYAiABKA0SKQoMU3Vic2NyaXB0aW9uGAMgASgLMhMu",
            "c2FwaS52MS5Vc2VyU3RhdHVzEisKDlByb3Bvc2VkVXBzZWxsGAQgASgLMhMu",
            "c2FwaS52MS5VcHNlbGxEYXRhEhUKDURlY2xpbmVSZWFzb24YBSABKA0iOAoN",
            "U3RhdHVzUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5E",
            "ZXZpY2VJbmZvIikKC1Byb3h5UGFyYW1zEgwKBEhvc3QYASABKAkSDAoEUG9y",
            "dBgCIAEoDSLHAQoOU3RhdHVzUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMY",
            "ASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEicKClVzZXJTdGF0dXMY",
            "AiABKAsyEy5zYXBpLnYxLlVzZXJTdGF0dXMSDQoFVG9rZW4YAyABKAkSEwoL",
            "Q2xpZW50Q2FjaGUYBCABKAkSDAoEV2xJZBgFIAEoCRIpCgtQcm94eVBhcmFt",
            "cxgGIAEoCzIULnNhcGkudjEuUHJveHlQYXJhbXMiRwoNQk5MaW5rUmVxdWVz",
            "dBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEg0K",
            "BUVtYWlsGAIgASgJIu8BCg5CTkxpbmtSZXNwb25zZRIvCg5SZXNwb25zZVN0",
            "YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSNgoKbGlua1N0",
            "YXR1cxgCIAEoDjIiLnNhcGkudjEuQk5MaW5rUmVzcG9uc2UuTGlua1N0YXR1",
            "cyJ0CgpMaW5rU3RhdHVzEhgKFFVOREVGSU5FRF9MaW5rU3RhdHVzEAASDQoI",
            "QUNDRVBURUQQygESDwoKTk9fQ09OVEVOVBDMARIQCgtCQURfUkVRVUVTVBCQ",
            "AxINCghDT05GTElDVBCZAxILCgZMT0NLRUQQpwMiUAoWVnBuMzYwTWFnaWNM",
            "aW5rUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZp",
            "Y2VJbmZvEg0KBUVtYWlsGAIgASgJIoECChdWcG4zNjBNYWdpY0xpbmtSZXNw",
            "b25zZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9u",
            "c2VTdGF0dXMSPwoKbGlua1N0YXR1cxgCIAEoDjIrLnNhcGkudjEuVnBuMzYw",
            "TWFnaWNMaW5rUmVzcG9uc2UuTGlua1N0YXR1cyJ0CgpMaW5rU3RhdHVzEhgK",
            "FFVOREVGSU5FRF9MaW5rU3RhdHVzEAASDQoIQUNDRVBURUQQygESDwoKTk9f",
            "Q09OVEVOVBDMARIQCgtCQURfUkVRVUVTVBCQAxINCghDT05GTElDVBCZAxIL",
            "CgZMT0NLRUQQpwMiTgoJU0RSZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsy",
            "Ey5zYXBpLnYxLkRldmljZUluZm8SGAoQUmVxdWVzdGVkQ291bnRyeRgCIAEo",
            "CSJOCgpTRFJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2Fw",
            "aS52MS5SZXNwb25zZVN0YXR1cxIPCgdSYXdEYXRhGAIgASgJIjsKEEJhbmR3",
            "aWR0aFJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2",
            "aWNlSW5mbyKxAQoPQmFuZHdpZHRoU3RhdHVzEhUKDUNvbnN1bWVkQnl0ZXMY",
            "ASABKAMSEgoKTGltaXRCeXRlcxgCIAEoAxIWCg5Jc0xpbWl0UmVhY2hlZBgD",
            "IAEoCBIdChVSZXNldFNlY29uZHNSZW1haW5pbmcYBCABKAMSHQoVUmVzZXRT",
            "ZWNvbmRzVGltZXN0YW1wGAUgASgDEh0KFVBlcmlvZER1cmF0aW9uU2Vjb25k",
            "cxgGIAEoAyL4AgoRQmFuZHdpZHRoUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0",
            "dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEiYKC0xhc3QyNEhv",
            "dXJzGAIgAygLMhEuc2FwaS52MS5LZXlWYWx1ZRIgChhJc0Nvb2xkb3duRmVh",
            "dHVyZUVuYWJsZWQYAyABKAgSGAoQSXNDb29sZG93bkFjdGl2ZRgEIAEoCBIW",
            "Cg5Tb2Z0TGltaXRCeXRlcxgFIAEoBBIXCg9Db29sZG93bk1pbnV0ZXMYBiAB",
            "KA0SNQoRQ29vbGRvd25TdGFydFRpbWUYByABKAsyGi5nb29nbGUucHJvdG9i",
            "dWYuVGltZXN0YW1wEh4KFkRhdGFBZnRlckNvb2xkb3duQnl0ZXMYCCABKAQS",
            "EwoLVGVzdEdyb3VwSWQYCSABKA0SMQoPQmFuZHdpZHRoU3RhdHVzGAogASgL",
            "Mhguc2FwaS52MS5CYW5kd2lkdGhTdGF0dXMiRwocQmFuZHdpZHRoTGltaXRS",
            "ZWFjaGVkUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5E",
            "ZXZpY2VJbmZvIr8BChFCYW5kd2lkdGhDb29sZG93bhIgChhJc0Nvb2xkb3du",
            "RmVhdHVyZUVuYWJsZWQYASABKAgSGAoQSXNDb29sZG93bkFjdGl2ZRgCIAEo",
            "CBIXCg9Db29sZG93bk1pbnV0ZXMYAyABKA0SNQoRQ29vbGRvd25TdGFydFRp",
            "bWUYBCABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEh4KFkRhdGFB",
            "ZnRlckNvb2xkb3duQnl0ZXMYBSABKAQiugEKHUJhbmR3aWR0aExpbWl0UmVh",
            "Y2hlZFJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52",
            "MS5SZXNwb25zZVN0YXR1cxIxCg9CYW5kd2lkdGhTdGF0dXMYAiABKAsyGC5z",
            "YXBpLnYxLkJhbmR3aWR0aFN0YXR1cxI1ChFCYW5kd2lkdGhDb29sZG93bhgD",
            "IAEoCzIaLnNhcGkudjEuQmFuZHdpZHRoQ29vbGRvd24iYgokQ2xpZW50Tm90",
            "aWZpY2F0aW9uQWNrbm93bGVkZ2VSZXF1ZXN0EicKCkRldmljZUluZm8YASAB",
            "KAsyEy5zYXBpLnYxLkRldmljZUluZm8SEQoJTWVzc2FnZUlkGAIgASgJIlgK",
            "JUNsaWVudE5vdGlmaWNhdGlvbkFja25vd2xlZGdlUmVzcG9uc2USLwoOUmVz",
            "cG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzIjoK",
            "D1JlZmVycmVyUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52",
            "MS5EZXZpY2VJbmZvIkMKEFJlZmVycmVyUmVzcG9uc2USLwoOUmVzcG9uc2VT",
            "dGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzIlkKDVNpZ251",
            "cFJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNl",
            "SW5mbxINCgVFbWFpbBgCIAEoCRIQCghQYXNzd29yZBgDIAEoCSJ5Cg5TaWdu",
            "dXBSZXNwb25zZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEu",
            "UmVzcG9uc2VTdGF0dXMSJwoKVXNlclN0YXR1cxgCIAEoCzITLnNhcGkudjEu",
            "VXNlclN0YXR1cxINCgVUb2tlbhgDIAEoCSJPChJTZXRQYXNzd29yZFJlcXVl",
            "c3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbxIQ",
            "CghQYXNzd29yZBgCIAEoCSJGChNTZXRQYXNzd29yZFJlc3BvbnNlEi8KDlJl",
            "c3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cyLE",
            "AQoOVlBOQXV0aFJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGku",
            "djEuRGV2aWNlSW5mbxI0Cgl0b2tlblR5cGUYAiABKA4yIS5zYXBpLnYxLlZQ",
            "TkF1dGhSZXF1ZXN0LlRva2VuVHlwZSJTCglUb2tlblR5cGUSFwoTVU5ERUZJ",
            "TkVEX1Rva2VuVHlwZRAAEg0KCVdJUkVHVUFSRBABEgkKBUVMSVRFEAISEwoP",
            "RUxJVEVfQU5PTllNT1VTEAMiiAIKD1ZQTkF1dGhSZXNwb25zZRIvCg5SZXNw",
            "b25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSCwoD",
            "SldUGAIgASgJEjcKCmF1dGhNZXRob2QYAyABKA4yIy5zYXBpLnYxLlZQTkF1",
            "dGhSZXNwb25zZS5BdXRoTWV0aG9kEicKClVzZXJTdGF0dXMYBCABKAsyEy5z",
            "YXBpLnYxLlVzZXJTdGF0dXMiVQoKQXV0aE1ldGhvZBIYChRVTkRFRklORURf",
            "QXV0aE1ldGhvZBAAEg0KCVdJUkVHVUFSRBABEgkKBUVMSVRFEAISEwoPRUxJ",
            "VEVfQU5PTllNT1VTEAMiPgoTV2luU3RvcmVBdXRoUmVxdWVzdBInCgpEZXZp",
            "Y2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvIncKFFdpblN0b3Jl",
            "QXV0aFJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52",
            "MS5SZXNwb25zZVN0YXR1cxIXCg9Db2xsZWN0aW9uVG9rZW4YAiABKAkSFQoN",
            "UHVyY2hhc2VUb2tlbhgDIAEoCSI7ChBQYXNzd2F0Y2hSZXF1ZXN0EicKCkRl",
            "dmljZUluZm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8iRAoRUGFzc3dh",
            "dGNoUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYx",
            "LlJlc3BvbnNlU3RhdHVzIvUBChRBZGFDaGF0Q29uZmlnUmVxdWVzdBInCgpE",
            "ZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEk8KDVBhcmFt",
            "ZXRlckxpc3QYAiABKAsyOC5zYXBpLnYxLkFkYUNoYXRDb25maWdSZXF1ZXN0",
            "LkFkYUNoYXRDb25maWdQYXJhbWV0ZXJMaXN0GmMKGkFkYUNoYXRDb25maWdQ",
            "YXJhbWV0ZXJMaXN0Eg0KBUVtYWlsGAEgASgJEhAKCExhbmd1YWdlGAIgASgJ",
            "EhAKCFBsYXRmb3JtGAMgASgJEhIKCkFwcFZlcnNpb24YBCABKAkiYAoVQWRh",
            "Q2hhdENvbmZpZ1Jlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcu",
            "c2FwaS52MS5SZXNwb25zZVN0YXR1cxIWCg5BY2NvdW50Q2hhdFVSTBgCIAEo",
            "CSJGCg1SZWRlZW1SZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsyEy5zYXBp",
            "LnYxLkRldmljZUluZm8SDAoEQ29kZRgCIAEoCSJBCg5SZWRlZW1SZXNwb25z",
            "ZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VT",
            "dGF0dXMiTwoTR29vZ2xlU2lnbmluUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEg",
            "ASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEg8KB0lkVG9rZW4YAiABKAkiRwoU",
            "R29vZ2xlU2lnbmluUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsy",
            "Fy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzIloKDlVTaWduaW5SZXF1ZXN0EicK",
            "CkRldmljZUluZm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8SDgoGQXZI",
            "YXNoGAIgASgJEg8KB0F2VG9rZW4YAyABKAkimwEKD1VTaWduaW5SZXNwb25z",
            "ZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VT",
            "dGF0dXMSJwoKVXNlclN0YXR1cxgCIAEoCzITLnNhcGkudjEuVXNlclN0YXR1",
            "cxINCgVUb2tlbhgDIAEoCRILCgNKV1QYBCABKAkSEgoKSldUUmVmcmVzaBgF",
            "IAEoCSI2CgtVSnd0UmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2Fw",
            "aS52MS5EZXZpY2VJbmZvIj8KDFVKd3RSZXNwb25zZRIvCg5SZXNwb25zZVN0",
            "YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMiPAoRSnd0QnlU",
            "b2tlblJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2",
            "aWNlSW5mbyJFChJKd3RCeVRva2VuUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0",
            "dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzIlAKEUp3dFJlZnJl",
            "c2hSZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsyEy5zYXBpLnYxLkRldmlj",
            "ZUluZm8SEgoKSldUUmVmcmVzaBgCIAEoCSJmChJKd3RSZWZyZXNoUmVzcG9u",
            "c2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNl",
            "U3RhdHVzEgsKA0pXVBgCIAEoCRISCgpKV1RSZWZyZXNoGAMgASgJQhyqAhlG",
            "b3VuZGF0aW9uLlVuaWZpZWRBcGkuUnBjYgZwcm90bzM="));
      // This call binds the encoded schema to the CLR types, and a mismatch between the two makes
      // the binding fail. The dependency array must supply every file the schema imports, which
      // here is only the well-known Timestamp descriptor; without it the import cannot be
      // resolved. In the outer info object, the first argument is the file-level enum list and the
      // second is the extension list, and both are null. Each inner entry holds, in order, a
      // message type, its parser, its property names, its oneof names, its nested enum types, its
      // extensions and its nested messages. Entries are matched to the schema by position:
      // messages in declaration order and property names in field order. Adding a field to the
      // schema therefore needs its property name inserted at the same place here. Reordering
      // either side binds names to the wrong fields or fails.
      descriptor = proxy::FileDescriptor.FromGeneratedCode(descriptorData,
          new proxy::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new proxy::GeneratedClrTypeInfo(null, null, new proxy::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo), global::Foundation.UnifiedApi.Rpc.DeviceInfo.Parser, new[]{ "Token", "Hash", "BnProxyDeviceId", "AppVersion", "PackageName", "Language", "Channel", "Make", "Model", "OsName", "Platform", "Timezone" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo.Types.Platform) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninRequest), global::Foundation.UnifiedApi.Rpc.SigninRequest.Parser, new[]{ "DeviceInfo", "Email", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus), global::Foundation.UnifiedApi.Rpc.ResponseStatus.Parser, new[]{ "Success", "ErrorCode", "ErrorMessage" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus.Types.Errno) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig), global::Foundation.UnifiedApi.Rpc.BundleConfig.Parser, new[]{ "Apps" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Parser, new[]{ "Id", "Title", "Description", "Deeplink", "ReportingId", "IsNew", "IsRedeemed", "RedeemUrl", "PricePerMonth", "DataContractVersion" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Package), global::Foundation.UnifiedApi.Rpc.Package.Parser, new[]{ "Id", "Name", "ExpirationTime", "DataContractVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.KeyValue), global::Foundation.UnifiedApi.Rpc.KeyValue.Parser, new[]{ "Key", "Value", "DataType" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.KeyValue.Types.DataType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.TimeRange), global::Foundation.UnifiedApi.Rpc.TimeRange.Parser, new[]{ "Start", "End" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger), global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Parser, new[]{ "Type", "Url", "Interval", "TestId", "TestGroup" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PartnerAd), global::Foundation.UnifiedApi.Rpc.PartnerAd.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserSetting), global::Foundation.UnifiedApi.Rpc.UserSetting.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserStatus), global::Foundation.UnifiedApi.Rpc.UserStatus.Parser, new[]{ "Packages", "Flags", "Experiments", "BundleConfig", "Login" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninResponse), global::Foundation.UnifiedApi.Rpc.SigninResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token", "JWT", "JWTRefresh" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninWithTokenRequest), global::Foundation.UnifiedApi.Rpc.SigninWithTokenRequest.Parser, new[]{ "DeviceInfo", "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninWithTokenResponse), global::Foundation.UnifiedApi.Rpc.SigninWithTokenResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignoutRequest), global::Foundation.UnifiedApi.Rpc.SignoutRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignoutResponse), global::Foundation.UnifiedApi.Rpc.SignoutResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigRequest), global::Foundation.UnifiedApi.Rpc.ConfigRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigWindows), global::Foundation.UnifiedApi.Rpc.ConfigWindows.Parser, new[]{ "Experiments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Parser, new[]{ "ResponseStatus", "ConfigWindows", "Products", "Server", "CreditCardConfig", "GprConfig", "VpnSdkConfig", "SdkBlacklist", "ChatUrl", "WebkitTriggers" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Parser, new[]{ "Id", "BatchId", "VendorId", "Type", "Order", "PaymentType", "VendorPlanId", "DurationUnit", "DurationUnitsNum", "Currency", "PriceTotal", "PricePerMonth", "PriceTotalRaw", "PricePerMonthRaw", "SavePercent", "DiscountPercent", "OldPriceTotal", "OldPriceTotalRaw", "OldPricePerMonth", "OldPricePerMonthRaw", "Title", "Description", "IsOptinTrial", "OptinTrialDurationUnit", "OptinTrialDurationUnitsNum", "IsMostPopular", "IsBestPrice", "LinkToWeb", "Screens", "JsonCustomParams", "IsUniqueOffer", "DurationName", "DurationDays" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType), typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType), typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Parser, new[]{ "FormType", "StripePublicKey" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig.Parser, new[]{ "Primary", "Backup", "FeatureBlacklist" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Parser, new[]{ "AvailabilityConfig" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest.Parser, new[]{ "CertificateUrl", "CaptiveUrl" }, null, null, null, null)})}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.CreditCard), global::Foundation.UnifiedApi.Rpc.CreditCard.Parser, new[]{ "Number", "Cvn", "ExpirationMonth", "ExpirationYear", "HolderName", "FirstName", "LastName", "Address" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.CreditCard.Types.Address), global::Foundation.UnifiedApi.Rpc.CreditCard.Types.Address.Parser, new[]{ "Address_", "City", "Country", "State", "Zip" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PurchaseRequest), global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Parser, new[]{ "DeviceInfo", "Payload", "PurchaseType", "CreditCardData", "Plan", "VendorPlanId" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellData), global::Foundation.UnifiedApi.Rpc.UpsellData.Parser, new[]{ "SessionId", "Type", "Months" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UpsellData.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PurchaseResponse), global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Parser, new[]{ "ResponseStatus", "AlreadyProcessed", "UserStatus", "Token", "PurchaseStatus", "UpsellData", "TransactionId", "DeclineReason", "WlId" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest), global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest.Parser, new[]{ "DeviceInfo", "UpsellSessionId", "UpsellType", "Option" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest.Types.Option) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseResponse), global::Foundation.UnifiedApi.Rpc.UpsellPurchaseResponse.Parser, new[]{ "ResponseStatus", "Error", "Subscription", "ProposedUpsell", "DeclineReason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.StatusRequest), global::Foundation.UnifiedApi.Rpc.StatusRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ProxyParams), global::Foundation.UnifiedApi.Rpc.ProxyParams.Parser, new[]{ "Host", "Port" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.StatusResponse), global::Foundation.UnifiedApi.Rpc.StatusResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token", "ClientCache", "WlId", "ProxyParams" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BNLinkRequest), global::Foundation.UnifiedApi.Rpc.BNLinkRequest.Parser, new[]{ "DeviceInfo", "Email" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BNLinkResponse), global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Parser, new[]{ "ResponseStatus", "LinkStatus" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkRequest), global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkRequest.Parser, new[]{ "DeviceInfo", "Email" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse), global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse.Parser, new[]{ "ResponseStatus", "LinkStatus" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse.Types.LinkStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SDRequest), global::Foundation.UnifiedApi.Rpc.SDRequest.Parser, new[]{ "DeviceInfo", "RequestedCountry" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SDResponse), global::Foundation.UnifiedApi.Rpc.SDResponse.Parser, new[]{ "ResponseStatus", "RawData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthRequest), global::Foundation.UnifiedApi.Rpc.BandwidthRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthStatus), global::Foundation.UnifiedApi.Rpc.BandwidthStatus.Parser, new[]{ "ConsumedBytes", "LimitBytes", "IsLimitReached", "ResetSecondsRemaining", "ResetSecondsTimestamp", "PeriodDurationSeconds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthResponse), global::Foundation.UnifiedApi.Rpc.BandwidthResponse.Parser, new[]{ "ResponseStatus", "Last24Hours", "IsCooldownFeatureEnabled", "IsCooldownActive", "SoftLimitBytes", "CooldownMinutes", "CooldownStartTime", "DataAfterCooldownBytes", "TestGroupId", "BandwidthStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedRequest), global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthCooldown), global::Foundation.UnifiedApi.Rpc.BandwidthCooldown.Parser, new[]{ "IsCooldownFeatureEnabled", "IsCooldownActive", "CooldownMinutes", "CooldownStartTime", "DataAfterCooldownBytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedResponse), global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedResponse.Parser, new[]{ "ResponseStatus", "BandwidthStatus", "BandwidthCooldown" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeRequest), global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeRequest.Parser, new[]{ "DeviceInfo", "MessageId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeResponse), global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ReferrerRequest), global::Foundation.UnifiedApi.Rpc.ReferrerRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ReferrerResponse), global::Foundation.UnifiedApi.Rpc.ReferrerResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignupRequest), global::Foundation.UnifiedApi.Rpc.SignupRequest.Parser, new[]{ "DeviceInfo", "Email", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignupResponse), global::Foundation.UnifiedApi.Rpc.SignupResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SetPasswordRequest), global::Foundation.UnifiedApi.Rpc.SetPasswordRequest.Parser, new[]{ "DeviceInfo", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SetPasswordResponse), global::Foundation.UnifiedApi.Rpc.SetPasswordResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthRequest), global::Foundation.UnifiedApi.Rpc.VPNAuthRequest.Parser, new[]{ "DeviceInfo", "TokenType" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthRequest.Types.TokenType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthResponse), global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Parser, new[]{ "ResponseStatus", "JWT", "AuthMethod", "UserStatus" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WinStoreAuthRequest), global::Foundation.UnifiedApi.Rpc.WinStoreAuthRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WinStoreAuthResponse), global::Foundation.UnifiedApi.Rpc.WinStoreAuthResponse.Parser, new[]{ "ResponseStatus", "CollectionToken", "PurchaseToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PasswatchRequest), global::Foundation.UnifiedApi.Rpc.PasswatchRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PasswatchResponse), global::Foundation.UnifiedApi.Rpc.PasswatchResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest), global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Parser, new[]{ "DeviceInfo", "ParameterList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Types.AdaChatConfigParameterList), global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Types.AdaChatConfigParameterList.Parser, new[]{ "Email", "Language", "Platform", "AppVersion" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigResponse), global::Foundation.UnifiedApi.Rpc.AdaChatConfigResponse.Parser, new[]{ "ResponseStatus", "AccountChatURL" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.RedeemRequest), global::Foundation.UnifiedApi.Rpc.RedeemRequest.Parser, new[]{ "DeviceInfo", "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.RedeemResponse), global::Foundation.UnifiedApi.Rpc.RedeemResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.GoogleSigninRequest), global::Foundation.UnifiedApi.Rpc.GoogleSigninRequest.Parser, new[]{ "DeviceInfo", "IdToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.GoogleSigninResponse), global::Foundation.UnifiedApi.Rpc.GoogleSigninResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.USigninRequest), global::Foundation.UnifiedApi.Rpc.USigninRequest.Parser, new[]{ "DeviceInfo", "AvHash", "AvToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.USigninResponse), global::Foundation.UnifiedApi.Rpc.USigninResponse.Parser, new[]{ "ResponseStatus", "UserStatus", "Token", "JWT", "JWTRefresh" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UJwtRequest), global::Foundation.UnifiedApi.Rpc.UJwtRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UJwtResponse), global::Foundation.UnifiedApi.Rpc.UJwtResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtByTokenRequest), global::Foundation.UnifiedApi.Rpc.JwtByTokenRequest.Parser, new[]{ "DeviceInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtByTokenResponse), global::Foundation.UnifiedApi.Rpc.JwtByTokenResponse.Parser, new[]{ "ResponseStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtRefreshRequest), global::Foundation.UnifiedApi.Rpc.JwtRefreshRequest.Parser, new[]{ "DeviceInfo", "JWTRefresh" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtRefreshResponse), global::Foundation.UnifiedApi.Rpc.JwtRefreshResponse.Parser, new[]{ "ResponseStatus", "JWT", "JWTRefresh" }, null, null, null, null)
          }));
    }
    #endregion
    
    #region Static variables
    /// <summary>
    /// These mirror the tool name and version given in the GeneratedCode attribute on this class,
    /// so changing one without the other makes them disagree. As constants, their values are copied
    /// into each using site at compile time.
    /// </summary>
    internal const string Tool = "protoc";
    internal const string ToolVersion = "3.8.0";
    /// <summary>
    /// Stays null until AllGeneratedTypes is first read, and is never cleared afterwards.
    /// </summary>
    private static HashSet<global::System.Type> allGeneratedTypes;

    /// <summary>
    /// Returns true only for the CLR types of messages and enums declared in this schema, nested
    /// ones included. Types from imported files are excluded because the walk starts from this
    /// file's own descriptors. For example, the Timestamp type gives false. The first call builds
    /// the lookup set, and later calls are a plain hash lookup.
    /// </summary>
    public static bool IsGenerated(global::System.Type type)
    {
      return AllGeneratedTypes.Contains(type);
    }

    /// <summary>
    /// Builds the set on first use and caches it. The null check and the assignment are not
    /// synchronized, so concurrent first calls may each build a set, and the later assignment
    /// replaces the earlier one. Both sets hold the same types, so the answer does not depend on
    /// which one is kept.
    /// </summary>
    private static HashSet<global::System.Type> AllGeneratedTypes => allGeneratedTypes ?? (allGeneratedTypes = CalculateAllGeneratedTypes());

    /// <summary>
    /// Walks the message tree breadth first. Each message adds its own type and its enums, then
    /// queues its nested messages. For example, BundleConfig adds itself and BundleType on its
    /// turn. BundleApplication is queued and handled after the remaining top-level messages,
    /// followed by NextStep and InfoPage. After those come Header, Badge, Description, Factoid,
    /// Features and Footer. Features' Item and Item's Type enum are added last, as the deepest
    /// level.
    /// </summary>
    private static HashSet<global::System.Type> CalculateAllGeneratedTypes()
    {
      HashSet<global::System.Type> generated = new HashSet<global::System.Type>();
      // The queue is seeded with top-level messages only; nested ones enter it as their parents
      // are visited. A schema with no messages leaves the queue empty, so the loop never runs.
      // Reading Descriptor here forces the static constructor if it has not run yet.
      Queue<global::Google.Protobuf.Reflection.MessageDescriptor> messagesToVisit = new Queue<global::Google.Protobuf.Reflection.MessageDescriptor>(Descriptor.MessageTypes);
      while(messagesToVisit.Count > 0)
      {
        var message = messagesToVisit.Dequeue();
        // HashSet.Add returns false and changes nothing when the type is already present, so no
        // separate duplicate check is needed.
        generated.Add(message.ClrType);
        // Enums declared inside a message are reachable only through that message, not through
        // Descriptor.EnumTypes.
        foreach (var enumDescriptor in message.EnumTypes)
        {
          generated.Add(enumDescriptor.ClrType);
        }
        // Nested messages are queued rather than recursed into, so nesting depth does not grow the
        // call stack.
        foreach (var nested in message.NestedTypes)
        {
          messagesToVisit.Enqueue(nested);
        }
      }
      // Top-level enums belong to the file rather than to any message, so the walk above never
      // reaches them.
      foreach (var enumDescriptor in Descriptor.EnumTypes)
      {
        generated.Add(enumDescriptor.ClrType);
      }
      // The caller caches this set and every later IsGenerated call reads it, so it must not be
      // changed after it is returned.
      return generated;
    }
    #endregion
    
  }
}
