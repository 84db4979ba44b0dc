/*
 * Builds a Google.Protobuf file descriptor for the message and enum types of this namespace, and
 * answers whether a given CLR type belongs to that set. The static constructor decodes a base64
 * descriptor blob, links it to the well-known timestamp descriptor, and pairs each described
 * message with its CLR class, parser and property names; the result is kept in a private static
 * field exposed through Descriptor. IsGenerated lazily walks that descriptor breadth-first and
 * collects the CLR types of every message, nested message and enum into a cached set, then answers
 * membership queries from that set. The runtime finishes the static constructor before any static
 * member runs, so the descriptor is set by the time the walk reads it.
 */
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
      // Returns the instance the static constructor stored, with no lazy path of its own. The
      // runtime runs the static constructor before this getter's first call, so callers get a
      // built descriptor. If construction threw, the access raises TypeInitializationException
      // instead of returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, by the static constructor, and read by Descriptor and by the type
    /// walk below. Nothing else in the class assigns it, so every reader sees the same instance
    /// with the same MessageTypes and EnumTypes collections.
    /// </summary>
    private static proxy::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first use of any static member of this class, including Descriptor and
    /// IsGenerated. It does two steps in a fixed order: turn the embedded text into raw descriptor
    /// bytes, then hand those bytes to FromGeneratedCode together with the dependency array and the
    /// CLR type table. The dependency array holds only the well-known timestamp descriptor, so any
    /// field whose type is the well-known Timestamp resolves against it. If either step throws, the
    /// runtime wraps the error in TypeInitializationException, and every later touch of this class
    /// fails the same way for the rest of the process.
    /// </summary>
    static UnifiedApiReflection() {
      // string.Concat joins the pieces into one base64 text before decoding, so the split points
      // carry no meaning; only the joined text matters. Convert.FromBase64String throws
      // FormatException if the joined text holds an invalid character or a length that is not a
      // whole number of four-character groups. The decoded bytes are the serialized file
      // descriptor. Its declared messages, fields, enums and nesting must line up one-for-one with
      // the CLR type table passed to FromGeneratedCode, so the blob and that table have to be
      // changed together.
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
            "cGkudjEuRGV2aWNlSW5mbxINCgVMb2dpbhgCIAEoCRIQCghQYXNzd29yZBgD",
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
            "QnVuZGxlVHlwZRAAItABCgdQYWNrYWdlEh8KAmlkGAEgASgOMhMuc2FwaS52",
            "MS5QYWNrYWdlLklkEjIKDkV4cGlyYXRpb25UaW1lGAIgASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLlRpbWVzdGFtcBISCgpJc0xpZmV0aW1lGAMgASgIEhsKE0Rh",
            "dGFDb250cmFjdFZlcnNpb24YBCABKAUiPwoCSWQSEwoPRlJFRV9QQUNLQUdF",
            "X0lEEAASCwoHUFJFTUlVTRABEgwKCEJVU0lORVNTEAISCQoFVEVBTVMQAyJ5",
            "CghLZXlWYWx1ZRILCgNLZXkYASABKAkSDQoFVmFsdWUYAiABKAkSLAoIZGF0",
            "YVR5cGUYAyABKA4yGi5zYXBpLnYxLktleVZhbHVlLkRhdGFUeXBlIiMKCERh",
            "dGFUeXBlEgoKBlNUUklORxAAEgsKB0lOVEVHRVIQASJfCglUaW1lUmFuZ2US",
            "KQoFU3RhcnQYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEicK",
            "A0VuZBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXAiqwIKDVdl",
            "YmtpdFRyaWdnZXISNgoEVHlwZRgBIAEoDjIoLnNhcGkudjEuV2Via2l0VHJp",
            "Z2dlci5XZWJraXRUcmlnZ2VyVHlwZRILCgNVcmwYAiABKAkSEAoISW50ZXJ2",
            "YWwYAyABKAUSDgoGVGVzdElkGAQgASgJEhEKCVRlc3RHcm91cBgFIAEoCSKf",
            "AQoRV2Via2l0VHJpZ2dlclR5cGUSHwobVU5ERUZJTkVEX1dlYmtpdFRyaWdn",
            "ZXJUeXBlEAASEgoOT05fTEFVTkNIX0ZSRUUQARIVChFPTl9MQVVOQ0hfUFJF",
            "TUlVTRACEicKI09OX1NVQlNDUklQVElPTl9DQU5DRUxfQllfQVBQX1NUT1JF",
            "EAMSFQoRT05fTUFOVUFMX0NPTk5FQ1QQBCILCglQYXJ0bmVyQWQiDQoLVXNl",
            "clNldHRpbmcixwEKClVzZXJTdGF0dXMSEwoLSXNBbm9ueW1vdXMYASABKAgS",
            "DQoFTG9naW4YAiABKAkSIgoIUGFja2FnZXMYAyADKAsyEC5zYXBpLnYxLlBh",
            "Y2thZ2USEwoLRGV2aWNlc1VzZWQYBCABKAUSEgoKRGV2aWNlc01heBgFIAEo",
            "BRImCgtFeHBlcmltZW50cxgGIAMoCzIRLnNhcGkudjEuS2V5VmFsdWUSIAoF",
            "RmxhZ3MYByADKAsyES5zYXBpLnYxLktleVZhbHVlIpoBCg5TaWduaW5SZXNw",
            "b25zZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9u",
            "c2VTdGF0dXMSJwoKVXNlclN0YXR1cxgCIAEoCzITLnNhcGkudjEuVXNlclN0",
            "YXR1cxINCgVUb2tlbhgDIAEoCRILCgNKV1QYBCABKAkSEgoKSldUUmVmcmVz",
            "aBgFIAEoCSJQChZTaWduaW5XaXRoVG9rZW5SZXF1ZXN0EicKCkRldmljZUlu",
            "Zm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8SDQoFVG9rZW4YAiABKAki",
            "ggEKF1NpZ25pbldpdGhUb2tlblJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVz",
            "GAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cxInCgpVc2VyU3RhdHVz",
            "GAIgASgLMhMuc2FwaS52MS5Vc2VyU3RhdHVzEg0KBVRva2VuGAMgASgJIjkK",
            "DlNpZ25vdXRSZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsyEy5zYXBpLnYx",
            "LkRldmljZUluZm8iegoPU2lnbm91dFJlc3BvbnNlEi8KDlJlc3BvbnNlU3Rh",
            "dHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cxInCgpVc2VyU3Rh",
            "dHVzGAIgASgLMhMuc2FwaS52MS5Vc2VyU3RhdHVzEg0KBVRva2VuGAMgASgJ",
            "IjgKDUNvbmZpZ1JlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGku",
            "djEuRGV2aWNlSW5mbyI3Cg1Db25maWdXaW5kb3dzEiYKC0V4cGVyaW1lbnRz",
            "GAEgAygLMhEuc2FwaS52MS5LZXlWYWx1ZSKtEAoOQ29uZmlnUmVzcG9uc2US",
            "LwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3Rh",
            "dHVzEi0KDUNvbmZpZ1dpbmRvd3MYBiABKAsyFi5zYXBpLnYxLkNvbmZpZ1dp",
            "bmRvd3MSMQoIUHJvZHVjdHMYByADKAsyHy5zYXBpLnYxLkNvbmZpZ1Jlc3Bv",
            "bnNlLlByb2R1Y3QSDgoGU2VydmVyGAggASgJEkIKEGNyZWRpdENhcmRDb25m",
            "aWcYCSABKAsyKC5zYXBpLnYxLkNvbmZpZ1Jlc3BvbnNlLkNyZWRpdENhcmRD",
            "b25maWcSNAoJR3ByQ29uZmlnGAogASgLMiEuc2FwaS52MS5Db25maWdSZXNw",
            "b25zZS5HUFJDb25maWcSOgoMdnBuU2RrQ29uZmlnGAwgASgLMiQuc2FwaS52",
            "MS5Db25maWdSZXNwb25zZS5WcG5TZGtDb25maWcSFAoMU2RrQmxhY2tsaXN0",
            "GA0gAygJEg8KB0NoYXRVcmwYDiABKAkSLgoOV2Via2l0VHJpZ2dlcnMYDyAD",
            "KAsyFi5zYXBpLnYxLldlYmtpdFRyaWdnZXIaoQkKB1Byb2R1Y3QSCgoCSWQY",
            "ASABKAkSDwoHQmF0Y2hJZBgCIAEoDRIQCghWZW5kb3JJZBgDIAEoDRI5CgRU",
            "eXBlGAQgASgOMisuc2FwaS52MS5Db25maWdSZXNwb25zZS5Qcm9kdWN0LlBy",
            "b2R1Y3RUeXBlEg0KBU9yZGVyGAUgASgNEkAKC3BheW1lbnRUeXBlGAYgASgO",
            "Misuc2FwaS52MS5Db25maWdSZXNwb25zZS5Qcm9kdWN0LlBheW1lbnRUeXBl",
            "EhQKDFZlbmRvclBsYW5JZBgHIAEoDRJCCgxkdXJhdGlvblVuaXQYCCABKA4y",
            "LC5zYXBpLnYxLkNvbmZpZ1Jlc3BvbnNlLlByb2R1Y3QuRHVyYXRpb25Vbml0",
            "EhgKEER1cmF0aW9uVW5pdHNOdW0YCSABKA0SEAoIQ3VycmVuY3kYCiABKAkS",
            "EgoKUHJpY2VUb3RhbBgLIAEoCRIVCg1QcmljZVBlck1vbnRoGAwgASgJEhUK",
            "DVByaWNlVG90YWxSYXcYDSABKAkSGAoQUHJpY2VQZXJNb250aFJhdxgOIAEo",
            "CRITCgtTYXZlUGVyY2VudBgPIAEoCRIXCg9EaXNjb3VudFBlcmNlbnQYECAB",
            "KAkSFQoNT2xkUHJpY2VUb3RhbBgRIAEoCRIYChBPbGRQcmljZVRvdGFsUmF3",
            "GBIgASgJEhgKEE9sZFByaWNlUGVyTW9udGgYEyABKAkSGwoTT2xkUHJpY2VQ",
            "ZXJNb250aFJhdxgUIAEoCRINCgVUaXRsZRgVIAEoCRITCgtEZXNjcmlwdGlv",
            "bhgWIAEoCRIUCgxJc09wdGluVHJpYWwYFyABKAgSTAoWT3B0aW5UcmlhbER1",
            "cmF0aW9uVW5pdBgYIAEoDjIsLnNhcGkudjEuQ29uZmlnUmVzcG9uc2UuUHJv",
            "ZHVjdC5EdXJhdGlvblVuaXQSIgoaT3B0aW5UcmlhbER1cmF0aW9uVW5pdHNO",
            "dW0YGSABKA0SFQoNSXNNb3N0UG9wdWxhchgaIAEoCBITCgtJc0Jlc3RQcmlj",
            "ZRgbIAEoCBIRCglMaW5rVG9XZWIYHCABKAkSDwoHU2NyZWVucxgdIAMoCRIY",
            "ChBKc29uQ3VzdG9tUGFyYW1zGB4gASgJEhUKDUlzVW5pcXVlT2ZmZXIYHyAB",
            "KAgSFAoMRHVyYXRpb25OYW1lGCAgASgJEhQKDER1cmF0aW9uRGF5cxghIAEo",
            "CSJeCgtQcm9kdWN0VHlwZRIZChVVTkRFRklORURfUHJvZHVjdFR5cGUQABIJ",
            "CgVFTElURRABEgkKBVNQRUVEEAISEwoPRVhUUkFfNV9ERVZJQ0VTEAMSCQoF",
            "VFVSQk8QBCJICgtQYXltZW50VHlwZRIZChVVTkRFRklORURfUGF5bWVudFR5",
            "cGUQABIMCghPTkVfVElNRRABEhAKDFNVQlNDUklQVElPThACImAKDER1cmF0",
            "aW9uVW5pdBIaChZVTkRFRklORURfRHVyYXRpb25Vbml0EAASBwoDREFZEAES",
            "CAoEV0VFSxACEgkKBU1PTlRIEAMSCAoEWUVBUhAEEgwKCExJRkVUSU1FEAUa",
            "zAEKEENyZWRpdENhcmRDb25maWcSQwoIZm9ybVR5cGUYASABKA4yMS5zYXBp",
            "LnYxLkNvbmZpZ1Jlc3BvbnNlLkNyZWRpdENhcmRDb25maWcuRm9ybVR5cGUS",
            "FwoPU3RyaXBlUHVibGljS2V5GAIgASgJIloKCEZvcm1UeXBlEhYKElVOREVG",
            "SU5FRF9Gb3JtVHlwZRAAEg0KCUxPTkdfRk9STRABEg4KClNIT1JUX0ZPUk0Q",
            "AhIXChNTSE9SVF9GT1JNX1dJVEhfWklQEAMaRgoJR1BSQ29uZmlnEg8KB1By",
            "aW1hcnkYASADKAkSDgoGQmFja3VwGAIgAygJEhgKEEZlYXR1cmVCbGFja2xp",
            "c3QYAyADKAkarwEKDFZwblNka0NvbmZpZxJYChJBdmFpbGFiaWxpdHlDb25m",
            "aWcYASABKAsyPC5zYXBpLnYxLkNvbmZpZ1Jlc3BvbnNlLlZwblNka0NvbmZp",
            "Zy5OZXR3b3JrQXZhaWxhYmlsaXR5VGVzdBpFChdOZXR3b3JrQXZhaWxhYmls",
            "aXR5VGVzdBIWCg5DZXJ0aWZpY2F0ZVVybBgBIAMoCRISCgpDYXB0aXZlVXJs",
            "GAIgAygJIpkCCgpDcmVkaXRDYXJkEg4KBk51bWJlchgBIAEoCRILCgNDdm4Y",
            "AiABKAkSFwoPRXhwaXJhdGlvbk1vbnRoGAMgASgNEhYKDkV4cGlyYXRpb25Z",
            "ZWFyGAQgASgNEhIKCkhvbGRlck5hbWUYBSABKAkSEQoJRmlyc3ROYW1lGAYg",
            "ASgJEhAKCExhc3ROYW1lGAcgASgJEiwKB2FkZHJlc3MYCCABKAsyGy5zYXBp",
            "LnYxLkNyZWRpdENhcmQuQWRkcmVzcxpWCgdBZGRyZXNzEhAKCEFkZHJlc3Nf",
            "GAEgASgJEgwKBENpdHkYAiABKAkSDwoHQ291bnRyeRgDIAEoCRINCgVTdGF0",
            "ZRgEIAEoCRILCgNaaXAYBSABKAkixQIKD1B1cmNoYXNlUmVxdWVzdBInCgpE",
            "ZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEg8KB1BheWxv",
            "YWQYAiABKAkSMwoMUHVyY2hhc2VUeXBlGAMgASgOMh0uc2FwaS52MS5QdXJj",
            "aGFzZVJlcXVlc3QuVHlwZRIrCg5DcmVkaXRDYXJkRGF0YRgEIAEoCzITLnNh",
            "cGkudjEuQ3JlZGl0Q2FyZBIMCgRQbGFuGAUgASgJEhQKDFZlbmRvclBsYW5J",
            "ZBgGIAEoCSJyCgRUeXBlEhIKDlVOREVGSU5FRF9UeXBlEAASDQoJQVBQX1NU",
            "T1JFEAESDwoLQ1JFRElUX0NBUkQQAhIKCgZQQVlQQUwQAxIPCgtHT09HTEVf",
            "UExBWRAEEg0KCVdJTl9TVE9SRRAFEgoKBkFNQVpPThAGInMKClVwc2VsbERh",
            "dGESEQoJU2Vzc2lvbklkGAEgASgJEiYKBHR5cGUYAiABKA4yGC5zYXBpLnYx",
            "LlVwc2VsbERhdGEuVHlwZRIOCgZNb250aHMYAyABKA0iGgoEVHlwZRISCg5V",
            "TkRFRklORURfVHlwZRAAIosFChBQdXJjaGFzZVJlc3BvbnNlEi8KDlJlc3Bv",
            "bnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cxIYChBB",
            "bHJlYWR5UHJvY2Vzc2VkGAIgASgIEicKClVzZXJTdGF0dXMYAyABKAsyEy5z",
            "YXBpLnYxLlVzZXJTdGF0dXMSDQoFVG9rZW4YBCABKAkSQAoOcHVyY2hhc2VT",
            "dGF0dXMYBSABKA4yKC5zYXBpLnYxLlB1cmNoYXNlUmVzcG9uc2UuUHVyY2hh",
            "c2VTdGF0dXMSJwoKVXBzZWxsRGF0YRgGIAEoCzITLnNhcGkudjEuVXBzZWxs",
            "RGF0YRIVCg1UcmFuc2FjdGlvbklkGAcgASgJEhUKDURlY2xpbmVSZWFzb24Y",
            "CCABKA0SDAoEV2xJZBgJIAEoCSLMAgoOUHVyY2hhc2VTdGF0dXMSHAoYVU5E",
            "RUZJTkVEX1B1cmNoYXNlU3RhdHVzEAASCwoHU1VDQ0VTUxABEgsKB0RFQ0xJ",
            "TkUQAhIYChRERUNMSU5FX1NFQ09ORF9PUFRJThADEhUKEUFERFJFU1NfUkVR",
            "VUVTVEVEEAQSCQoFRVJST1IQBRILCgdOT19QTEFOEAYSEgoOUExBTl9OT1Rf",
            "Rk9VTkQQBxIOCgpOT19DQ19EQVRBEAgSDQoJQkFEX0VNQUlMEAkSDgoKQkFE",
            "X0NDX05VTRAKEg4KCkJBRF9DQ19DVk4QCxIWChJCQURfQ0NfSE9MREVSX05B",
            "TUUQDBITCg9CQURfQ0NfRVhQX1lFQVIQDRIUChBCQURfQ0NfRVhQX01PTlRI",
            "EA4SFgoSUkVTVFJJQ1RFRF9DT1VOVFJZEA8SCwoHQkFEX1pJUBAQIuABChVV",
            "cHNlbGxQdXJjaGFzZVJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNh",
            "cGkudjEuRGV2aWNlSW5mbxIXCg9VcHNlbGxTZXNzaW9uSWQYAiABKAkSLAoK",
            "VXBzZWxsVHlwZRgDIAEoDjIYLnNhcGkudjEuVXBzZWxsRGF0YS5UeXBlEjUK",
            "Bm9wdGlvbhgEIAEoDjIlLnNhcGkudjEuVXBzZWxsUHVyY2hhc2VSZXF1ZXN0",
            "Lk9wdGlvbiIgCgZPcHRpb24SCgoGcmVqZWN0EAASCgoGYWNjZXB0EAEixwEK",
            "FlVwc2VsbFB1cmNoYXNlUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASAB",
            "KAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEg0KBUVycm9yGAIgASgNEikK",
            "DFN1YnNjcmlwdGlvbhgDIAEoCzITLnNhcGkudjEuVXNlclN0YXR1cxIrCg5Q",
            "cm9wb3NlZFVwc2VsbBgEIAEoCzITLnNhcGkudjEuVXBzZWxsRGF0YRIVCg1E",
            "ZWNsaW5lUmVhc29uGAUgASgNIjgKDVN0YXR1c1JlcXVlc3QSJwoKRGV2aWNl",
            "SW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbyIpCgtQcm94eVBhcmFt",
            "cxIMCgRIb3N0GAEgASgJEgwKBFBvcnQYAiABKA0ixwEKDlN0YXR1c1Jlc3Bv",
            "bnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25z",
            "ZVN0YXR1cxInCgpVc2VyU3RhdHVzGAIgASgLMhMuc2FwaS52MS5Vc2VyU3Rh",
            "dHVzEg0KBVRva2VuGAMgASgJEhMKC0NsaWVudENhY2hlGAQgASgJEgwKBFds",
            "SWQYBSABKAkSKQoLUHJveHlQYXJhbXMYBiABKAsyFC5zYXBpLnYxLlByb3h5",
            "UGFyYW1zIkcKDUJOTGlua1JlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzIT",
            "LnNhcGkudjEuRGV2aWNlSW5mbxINCgVFbWFpbBgCIAEoCSLvAQoOQk5MaW5r",
            "UmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJl",
            "c3BvbnNlU3RhdHVzEjYKCmxpbmtTdGF0dXMYAiABKA4yIi5zYXBpLnYxLkJO",
            "TGlua1Jlc3BvbnNlLkxpbmtTdGF0dXMidAoKTGlua1N0YXR1cxIYChRVTkRF",
            "RklORURfTGlua1N0YXR1cxAAEg0KCEFDQ0VQVEVEEMoBEg8KCk5PX0NPTlRF",
            "TlQQzAESEAoLQkFEX1JFUVVFU1QQkAMSDQoIQ09ORkxJQ1QQmQMSCwoGTE9D",
            "S0VEEKcDIlAKFlZwbjM2ME1hZ2ljTGlua1JlcXVlc3QSJwoKRGV2aWNlSW5m",
            "bxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbxINCgVFbWFpbBgCIAEoCSKB",
            "AgoXVnBuMzYwTWFnaWNMaW5rUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMY",
            "ASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEj8KCmxpbmtTdGF0dXMY",
            "AiABKA4yKy5zYXBpLnYxLlZwbjM2ME1hZ2ljTGlua1Jlc3BvbnNlLkxpbmtT",
            "dGF0dXMidAoKTGlua1N0YXR1cxIYChRVTkRFRklORURfTGlua1N0YXR1cxAA",
            "Eg0KCEFDQ0VQVEVEEMoBEg8KCk5PX0NPTlRFTlQQzAESEAoLQkFEX1JFUVVF",
            "U1QQkAMSDQoIQ09ORkxJQ1QQmQMSCwoGTE9DS0VEEKcDIk4KCVNEUmVxdWVz",
            "dBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEhgK",
            "EFJlcXVlc3RlZENvdW50cnkYAiABKAkiTgoKU0RSZXNwb25zZRIvCg5SZXNw",
            "b25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSDwoH",
            "UmF3RGF0YRgCIAEoCSI7ChBCYW5kd2lkdGhSZXF1ZXN0EicKCkRldmljZUlu",
            "Zm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8isQEKD0JhbmR3aWR0aFN0",
            "YXR1cxIVCg1Db25zdW1lZEJ5dGVzGAEgASgDEhIKCkxpbWl0Qnl0ZXMYAiAB",
            "KAMSFgoOSXNMaW1pdFJlYWNoZWQYAyABKAgSHQoVUmVzZXRTZWNvbmRzUmVt",
            "YWluaW5nGAQgASgDEh0KFVJlc2V0U2Vjb25kc1RpbWVzdGFtcBgFIAEoAxId",
            "ChVQZXJpb2REdXJhdGlvblNlY29uZHMYBiABKAMi+AIKEUJhbmR3aWR0aFJl",
            "c3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNw",
            "b25zZVN0YXR1cxImCgtMYXN0MjRIb3VycxgCIAMoCzIRLnNhcGkudjEuS2V5",
            "VmFsdWUSIAoYSXNDb29sZG93bkZlYXR1cmVFbmFibGVkGAMgASgIEhgKEElz",
            "Q29vbGRvd25BY3RpdmUYBCABKAgSFgoOU29mdExpbWl0Qnl0ZXMYBSABKAQS",
            "FwoPQ29vbGRvd25NaW51dGVzGAYgASgNEjUKEUNvb2xkb3duU3RhcnRUaW1l",
            "GAcgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIeChZEYXRhQWZ0",
            "ZXJDb29sZG93bkJ5dGVzGAggASgEEhMKC1Rlc3RHcm91cElkGAkgASgNEjEK",
            "D0JhbmR3aWR0aFN0YXR1cxgKIAEoCzIYLnNhcGkudjEuQmFuZHdpZHRoU3Rh",
            "dHVzIkcKHEJhbmR3aWR0aExpbWl0UmVhY2hlZFJlcXVlc3QSJwoKRGV2aWNl",
            "SW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbyK/AQoRQmFuZHdpZHRo",
            "Q29vbGRvd24SIAoYSXNDb29sZG93bkZlYXR1cmVFbmFibGVkGAEgASgIEhgK",
            "EElzQ29vbGRvd25BY3RpdmUYAiABKAgSFwoPQ29vbGRvd25NaW51dGVzGAMg",
            "ASgNEjUKEUNvb2xkb3duU3RhcnRUaW1lGAQgASgLMhouZ29vZ2xlLnByb3Rv",
            "YnVmLlRpbWVzdGFtcBIeChZEYXRhQWZ0ZXJDb29sZG93bkJ5dGVzGAUgASgE",
            "IroBCh1CYW5kd2lkdGhMaW1pdFJlYWNoZWRSZXNwb25zZRIvCg5SZXNwb25z",
            "ZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSMQoPQmFu",
            "ZHdpZHRoU3RhdHVzGAIgASgLMhguc2FwaS52MS5CYW5kd2lkdGhTdGF0dXMS",
            "NQoRQmFuZHdpZHRoQ29vbGRvd24YAyABKAsyGi5zYXBpLnYxLkJhbmR3aWR0",
            "aENvb2xkb3duImIKJENsaWVudE5vdGlmaWNhdGlvbkFja25vd2xlZGdlUmVx",
            "dWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZv",
            "EhEKCU1lc3NhZ2VJZBgCIAEoCSJYCiVDbGllbnROb3RpZmljYXRpb25BY2tu",
            "b3dsZWRnZVJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2Fw",
            "aS52MS5SZXNwb25zZVN0YXR1cyI6Cg9SZWZlcnJlclJlcXVlc3QSJwoKRGV2",
            "aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbyJDChBSZWZlcnJl",
            "clJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5S",
            "ZXNwb25zZVN0YXR1cyJZCg1TaWdudXBSZXF1ZXN0EicKCkRldmljZUluZm8Y",
            "ASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8SDQoFTG9naW4YAiABKAkSEAoI",
            "UGFzc3dvcmQYAyABKAkieQoOU2lnbnVwUmVzcG9uc2USLwoOUmVzcG9uc2VT",
            "dGF0dXMYASABKAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEicKClVzZXJT",
            "dGF0dXMYAiABKAsyEy5zYXBpLnYxLlVzZXJTdGF0dXMSDQoFVG9rZW4YAyAB",
            "KAkiTwoSU2V0UGFzc3dvcmRSZXF1ZXN0EicKCkRldmljZUluZm8YASABKAsy",
            "Ey5zYXBpLnYxLkRldmljZUluZm8SEAoIUGFzc3dvcmQYAiABKAkiRgoTU2V0",
            "UGFzc3dvcmRSZXNwb25zZRIvCg5SZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNh",
            "cGkudjEuUmVzcG9uc2VTdGF0dXMixAEKDlZQTkF1dGhSZXF1ZXN0EicKCkRl",
            "dmljZUluZm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8SNAoJdG9rZW5U",
            "eXBlGAIgASgOMiEuc2FwaS52MS5WUE5BdXRoUmVxdWVzdC5Ub2tlblR5cGUi",
            "UwoJVG9rZW5UeXBlEhcKE1VOREVGSU5FRF9Ub2tlblR5cGUQABINCglXSVJF",
            "R1VBUkQQARIJCgVFTElURRACEhMKD0VMSVRFX0FOT05ZTU9VUxADIogCCg9W",
            "UE5BdXRoUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBp",
            "LnYxLlJlc3BvbnNlU3RhdHVzEgsKA0pXVBgCIAEoCRI3CgphdXRoTWV0aG9k",
            "GAMgASgOMiMuc2FwaS52MS5WUE5BdXRoUmVzcG9uc2UuQXV0aE1ldGhvZBIn",
            "CgpVc2VyU3RhdHVzGAQgASgLMhMuc2FwaS52MS5Vc2VyU3RhdHVzIlUKCkF1",
            "dGhNZXRob2QSGAoUVU5ERUZJTkVEX0F1dGhNZXRob2QQABINCglXSVJFR1VB",
            "UkQQARIJCgVFTElURRACEhMKD0VMSVRFX0FOT05ZTU9VUxADIj4KE1dpblN0",
            "b3JlQXV0aFJlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEu",
            "RGV2aWNlSW5mbyJ3ChRXaW5TdG9yZUF1dGhSZXNwb25zZRIvCg5SZXNwb25z",
            "ZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMSFwoPQ29s",
            "bGVjdGlvblRva2VuGAIgASgJEhUKDVB1cmNoYXNlVG9rZW4YAyABKAkiOwoQ",
            "UGFzc3dhdGNoUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52",
            "MS5EZXZpY2VJbmZvIkQKEVBhc3N3YXRjaFJlc3BvbnNlEi8KDlJlc3BvbnNl",
            "U3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cyL1AQoUQWRh",
            "Q2hhdENvbmZpZ1JlcXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGku",
            "djEuRGV2aWNlSW5mbxJPCg1QYXJhbWV0ZXJMaXN0GAIgASgLMjguc2FwaS52",
            "MS5BZGFDaGF0Q29uZmlnUmVxdWVzdC5BZGFDaGF0Q29uZmlnUGFyYW1ldGVy",
            "TGlzdBpjChpBZGFDaGF0Q29uZmlnUGFyYW1ldGVyTGlzdBINCgVFbWFpbBgB",
            "IAEoCRIQCghMYW5ndWFnZRgCIAEoCRIQCghQbGF0Zm9ybRgDIAEoCRISCgpB",
            "cHBWZXJzaW9uGAQgASgJImAKFUFkYUNoYXRDb25maWdSZXNwb25zZRIvCg5S",
            "ZXNwb25zZVN0YXR1cxgBIAEoCzIXLnNhcGkudjEuUmVzcG9uc2VTdGF0dXMS",
            "FgoOQWNjb3VudENoYXRVUkwYAiABKAkiRgoNUmVkZWVtUmVxdWVzdBInCgpE",
            "ZXZpY2VJbmZvGAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEgwKBENvZGUY",
            "AiABKAkiQQoOUmVkZWVtUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASAB",
            "KAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzIk8KE0dvb2dsZVNpZ25pblJl",
            "cXVlc3QSJwoKRGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5m",
            "bxIPCgdJZFRva2VuGAIgASgJIkcKFEdvb2dsZVNpZ25pblJlc3BvbnNlEi8K",
            "DlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1",
            "cyJaCg5VU2lnbmluUmVxdWVzdBInCgpEZXZpY2VJbmZvGAEgASgLMhMuc2Fw",
            "aS52MS5EZXZpY2VJbmZvEg4KBkF2SGFzaBgCIAEoCRIPCgdBdlRva2VuGAMg",
            "ASgJIpsBCg9VU2lnbmluUmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASAB",
            "KAsyFy5zYXBpLnYxLlJlc3BvbnNlU3RhdHVzEicKClVzZXJTdGF0dXMYAiAB",
            "KAsyEy5zYXBpLnYxLlVzZXJTdGF0dXMSDQoFVG9rZW4YAyABKAkSCwoDSldU",
            "GAQgASgJEhIKCkpXVFJlZnJlc2gYBSABKAkiNgoLVUp3dFJlcXVlc3QSJwoK",
            "RGV2aWNlSW5mbxgBIAEoCzITLnNhcGkudjEuRGV2aWNlSW5mbyI/CgxVSnd0",
            "UmVzcG9uc2USLwoOUmVzcG9uc2VTdGF0dXMYASABKAsyFy5zYXBpLnYxLlJl",
            "c3BvbnNlU3RhdHVzIjwKEUp3dEJ5VG9rZW5SZXF1ZXN0EicKCkRldmljZUlu",
            "Zm8YASABKAsyEy5zYXBpLnYxLkRldmljZUluZm8iRQoSSnd0QnlUb2tlblJl",
            "c3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEgASgLMhcuc2FwaS52MS5SZXNw",
            "b25zZVN0YXR1cyJQChFKd3RSZWZyZXNoUmVxdWVzdBInCgpEZXZpY2VJbmZv",
            "GAEgASgLMhMuc2FwaS52MS5EZXZpY2VJbmZvEhIKCkpXVFJlZnJlc2gYAiAB",
            "KAkiZgoSSnd0UmVmcmVzaFJlc3BvbnNlEi8KDlJlc3BvbnNlU3RhdHVzGAEg",
            "ASgLMhcuc2FwaS52MS5SZXNwb25zZVN0YXR1cxILCgNKV1QYAiABKAkSEgoK",
            "SldUUmVmcmVzaBgDIAEoCUIcqgIZRm91bmRhdGlvbi5VbmlmaWVkQXBpLlJw",
            "Y2IGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and binds each described message to the table entry at
      // the same position. The outer GeneratedClrTypeInfo passes null for file-level enums and
      // extensions and then lists the top-level messages in declaration order. Each inner entry
      // reads as (CLR type, parser, property names in field order, oneof names, nested enums,
      // extensions, nested message entries). PartnerAd and UserSetting pass null names, and
      // ConfigResponse nests Product, CreditCardConfig, GPRConfig and VpnSdkConfig. Names pair
      // with fields by position: "Address_" binds the Address message's first field, and it has an
      // underscore because C# forbids a member named like its enclosing type.
      descriptor = proxy::FileDescriptor.FromGeneratedCode(descriptorData,
          new proxy::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new proxy::GeneratedClrTypeInfo(null, null, new proxy::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo), global::Foundation.UnifiedApi.Rpc.DeviceInfo.Parser, new[]{ "Token", "Hash", "BnProxyDeviceId", "AppVersion", "PackageName", "Language", "Channel", "Make", "Model", "OsName", "Platform", "Timezone" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo.Types.Platform) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninRequest), global::Foundation.UnifiedApi.Rpc.SigninRequest.Parser, new[]{ "DeviceInfo", "Login", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus), global::Foundation.UnifiedApi.Rpc.ResponseStatus.Parser, new[]{ "Success", "ErrorCode", "ErrorMessage" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus.Types.Errno) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig), global::Foundation.UnifiedApi.Rpc.BundleConfig.Parser, new[]{ "Apps" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Parser, new[]{ "Id", "Title", "Description", "Deeplink", "ReportingId", "IsNew", "IsRedeemed", "RedeemUrl", "PricePerMonth", "DataContractVersion" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Package), global::Foundation.UnifiedApi.Rpc.Package.Parser, new[]{ "Id", "ExpirationTime", "IsLifetime", "DataContractVersion" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.Package.Types.Id) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.KeyValue), global::Foundation.UnifiedApi.Rpc.KeyValue.Parser, new[]{ "Key", "Value", "DataType" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.KeyValue.Types.DataType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.TimeRange), global::Foundation.UnifiedApi.Rpc.TimeRange.Parser, new[]{ "Start", "End" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger), global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Parser, new[]{ "Type", "Url", "Interval", "TestId", "TestGroup" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PartnerAd), global::Foundation.UnifiedApi.Rpc.PartnerAd.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserSetting), global::Foundation.UnifiedApi.Rpc.UserSetting.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserStatus), global::Foundation.UnifiedApi.Rpc.UserStatus.Parser, new[]{ "IsAnonymous", "Login", "Packages", "DevicesUsed", "DevicesMax", "Experiments", "Flags" }, null, null, null, null),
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
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignupRequest), global::Foundation.UnifiedApi.Rpc.SignupRequest.Parser, new[]{ "DeviceInfo", "Login", "Password" }, null, null, null, null),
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
    /// Tool name equal to the first argument of the GeneratedCode attribute on this class. As a
    /// const, its value is copied into every compiled reference, so a change here reaches other
    /// code only when that code is rebuilt.
    /// </summary>
    internal const string Tool = "protoc";
    /// <summary>
    /// Version text equal to the attribute's second argument. Like Tool, it is internal, so only
    /// code in this assembly can read it, and being const it is fixed into each reading site at
    /// compile time.
    /// </summary>
    internal const string ToolVersion = "3.8.0";
    /// <summary>
    /// Cache for IsGenerated: it stays null until the first call, then holds the set built by
    /// CalculateAllGeneratedTypes. It is never cleared or rebuilt. That matches its source, because
    /// the descriptor it was built from is not reassigned after the static constructor.
    /// </summary>
    private static HashSet<global::System.Type> allGeneratedTypes;

    /// <summary>
    /// Returns true when type is the CLR type of a message or enum declared in this descriptor, at
    /// any nesting depth. Example: typeof(ConfigResponse.Types.Product.Types.DurationUnit) gives
    /// true, because the walk reaches Product as a nested type of ConfigResponse and adds its
    /// enums. typeof(string) gives false, and so does the well-known Timestamp class, because only
    /// this file's own MessageTypes are walked, not those of its dependencies. A null argument
    /// returns false rather than throwing, since HashSet.Contains accepts null.
    /// </summary>
    public static bool IsGenerated(global::System.Type type)
    {
      // The first call builds the set, which costs one pass over every descriptor; later calls
      // cost a single hash lookup. Only the exact types added to the set match, so an array or
      // generic built from a message type, such as typeof(DeviceInfo[]), gives false.
      return AllGeneratedTypes.Contains(type);
    }

    /// <summary>
    /// Lazy accessor: ?? returns the cached set when allGeneratedTypes is non-null. Otherwise it
    /// evaluates the assignment, which stores the new set and yields it in the same expression. The
    /// walk reads Descriptor, which the static constructor has already set before any member of
    /// this class runs, so the set is never built from an unset descriptor.
    /// </summary>
    private static HashSet<global::System.Type> AllGeneratedTypes => allGeneratedTypes ?? (allGeneratedTypes = CalculateAllGeneratedTypes());

    /// <summary>
    /// Collects the CLR types of every message and enum in the descriptor with a breadth-first
    /// walk. A queue starts with the top-level messages; each dequeued message contributes its own
    /// type and its enums and pushes its nested messages. File-level enums are added after the
    /// queue drains. Nesting is containment, so each message descriptor is enqueued once and the
    /// loop ends after covering the whole tree.
    /// </summary>
    private static HashSet<global::System.Type> CalculateAllGeneratedTypes()
    {
      // A HashSet rather than a list, so IsGenerated answers in constant time and a type added
      // twice is stored once; Add returns false for a repeat and changes nothing.
      HashSet<global::System.Type> generated = new HashSet<global::System.Type>();
      // Seeded in the order of Descriptor.MessageTypes, meaning the top-level messages in
      // declaration order, with DeviceInfo first as in the table above. Only top-level messages
      // are seeded. Nested ones arrive through the loop, which lets the walk reach depths the seed
      // does not list.
      Queue<global::Google.Protobuf.Reflection.MessageDescriptor> messagesToVisit = new Queue<global::Google.Protobuf.Reflection.MessageDescriptor>(Descriptor.MessageTypes);
      // Runs until no message is left to visit. Trace: the queue begins with the top-level
      // messages. When BundleConfig is dequeued, it adds BundleConfig and BundleType and enqueues
      // BundleApplication. BundleApplication joins the back of the queue and is handled only after
      // the remaining top-level messages; it then adds just its own type, since it declares no
      // enums or nested messages.
      while(messagesToVisit.Count > 0)
      {
        // Dequeue takes from the front, so every top-level message is processed before any nested
        // one, and each nesting level before the next. The final set does not depend on this
        // order, since it only records membership.
        var message = messagesToVisit.Dequeue();
        // ClrType is the class bound by the matching table entry in the static constructor, for
        // example typeof(DeviceInfo) for the first top-level message.
        generated.Add(message.ClrType);
        // A message's EnumTypes lists only enums declared directly inside it. For DeviceInfo that
        // is Platform. For ConfigResponse it is empty, because its enums live inside Product and
        // CreditCardConfig; those are picked up when the nested messages are dequeued.
        foreach (var enumDescriptor in message.EnumTypes)
        {
          // Adds the CLR enum type bound in that message's enum slot, such as
          // Product.Types.PaymentType. An enum name used in two messages, like LinkStatus inside
          // both link response messages, still gives two distinct CLR types, so both are kept.
          generated.Add(enumDescriptor.ClrType);
        }
        // NestedTypes lists messages declared directly inside this one, one level down. Deeper
        // levels are reached when those messages are themselves dequeued, as VpnSdkConfig later
        // yields NetworkAvailabilityTest.
        foreach (var nested in message.NestedTypes)
        {
          // Enqueued rather than handled at once, so the walk needs no recursion and deep nesting
          // does not grow the call stack.
          messagesToVisit.Enqueue(nested);
        }
      }
      // File-level enums sit outside every message, so the queue never reaches them and a separate
      // pass adds them. The static constructor binds no file-level enum types, because the first
      // argument of its outer GeneratedClrTypeInfo is null. This pass therefore adds types only if
      // the descriptor declares enums at file level.
      foreach (var enumDescriptor in Descriptor.EnumTypes)
      {
        // Uses the same ClrType lookup as for enums nested in messages; the HashSet keeps a
        // repeated type from being stored twice.
        generated.Add(enumDescriptor.ClrType);
      }
      // The caller caches this set in allGeneratedTypes. The set is not exposed outside the class
      // and is only queried through Contains in IsGenerated, so it keeps the contents built here.
      return generated;
    }
    #endregion
    
  }
}
