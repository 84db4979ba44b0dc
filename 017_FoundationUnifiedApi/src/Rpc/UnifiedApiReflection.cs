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
            "Cg11bmlmaWVkLnByb3RvEgdzYXBpLnYxGh9nb29nbGUvcHJvdG9idWYvdGlt",
            "ZXN0YW1wLnByb3RvIrwGCgpEZXZpY2VJbmZvElYKA29zGAEgASgOMjkuc2Fw",
            "aS52MS5EZXZpY2VJbmZvLlBsYXRmb3JtOglVTktOT1dOX09TEg0KBXRva2Vu",
            "GAIgASgJEiwKB2RhdGFSeDQYAyABKAsyFi5nb29nbGUucHJvdG9idWYuVGlt",
            "ZXN0YW1wEh8KCG1hbnVmYWN0GAQgASgJSAGIAQESJAoGbW9kZWxzGAUgASgJ",
            "SAKIAQESJwoKYnVpbGRWZXJzaW9uGAYgASgJSAOIAQESHwoIc2RrVmVyc2lv",
            "bhgHIAEoCUgEiAEBEiwKB2ZpcnN0UngYCCABKAsyFi5nb29nbGUucHJvdG9i",
            "dWYuVGltZXN0YW1wEhoKDWFwcGxpY2F0aW9uSWQYCSABKA1IBYgBASK9AQoI",
            "UGxhdGZvcm0SEgoOVU5LTk9XTl9QTEFURk9STRAAEgkKBVdJTkRPFAESBwoD",
            "SU9TEAISDQoJQU5EUk9JRF9IDxADEhEKDWFuZHJvaWRfYW1hem9uEAQSEgoO",
            "QU5EUk9JRF9HT09HTEUQBRIMCghMSU5VWF9HThAGEgcKA01BQxAHEgkKBU9O",
            "TElORRAIQgYKBF9vc0IICgZfdG9rZW5CCAoGX21hbnVmYWN0QgkKB19tb2Rl",
            "bHNCDQoLX2J1aWxkVmVyc2lvbkILCglfc2RrVmVyc2lvbkIQCg5fYXBwbGlj",
            "YXRpb25JZCJ8Cg1TaWduaW5SZXF1ZXN0EhAKCGVtYWlsQWRkchgBIAEoCRIg",
            "CgN1cmwYAiABKAlIAIgBARIRCgRuYW1lGAMgASgJSAGIAQFCBgoEX3VybEIH",
            "CgVfbmFtZSLbAQoOUmVzcG9uc2VTdGF0dXMSLwoGZXJybm8YASABKA4yHy5z",
            "YXBpLnYxLlJlc3BvbnNlU3RhdHVzLkVycm5vEg8KB21lc3NhZ2UYAiABKAki",
            "FAoIcmVzdWx0Q29kGAMgASgJSgQIZBAqIswBCgVFcnJubxINCglOT19FUlJP",
            "UhAAEhAKDEVSUl9XUk9OR19VUkwQARIQCgxFUlJfV1JPTkdfUFdEEAISFQoR",
            "RVJSX0FDQ09VTlRfRVhJU1RTEAMSFQoRRVJSX0FDQ09VTlRfTE9DS0VEEAQS",
            "CwoHRVJSX1RPUxAFEh0KGUVSUl9BQ0NPVU5UX05FRURfQUNUSVZBVElPThAG",
            "EhYKEkVSUl9ORVRfQ09OTkVDVElPThALEhQKEEVSUl9JTlZBTElEX1RPS0VO",
            "EAxCBwoFcmVxSWQiIwoMQnVuZGxlQ29uZmlnEhMKC2J1bmRsZUluZm9zGAEg",
            "AygJIsQECgxCdW5kbGVDb25maWcShwEKBWlucHV0GAQgASgOMnguc2FwaS52",
            "MS5CdW5kbGVDb25maWcuQnVuZGxlQXBwbGljYXRpb24uTmV4dFN0ZXAuSW5w",
            "dXRWaWV3RGVjZWxlcmF0aW9uLk5leHRTdGVwEmkKDWJ1bmRsZUFkZ1R5cGUY",
            "ASABKA4yMC5zYXBpLnYxLkJ1bmRsZUNvbmZpZy5CdW5kbGVBcHBsaWNhdGlv",
            "bi5OZXh0U3RlcEgAiAEBQhAKDl9idW5kbGVBZGdUeXBlIuQCCg5CdW5kbGVB",
            "cHBsaWNhdGlvbhKPAQoGdHJpZ2dlchgpIAEoDjo/LnNhcGkudjEuQnVuZGxl",
            "Q29uZmlnLkJ1bmRsZUFwcGxpY2F0aW9uLk5leHRTdGVwLldlYmtpdFRyaWdn",
            "ZXIuV2Via2l0VHJpZ2dlclR5cGUSWQoIaW5mb1BhZ2UYKiABKAsyMy5zYXBp",
            "LnYxLkJ1bmRsZUNvbmZpZy5CdW5kbGVBcHBsaWNhdGlvbi5JbmZvUGFnZUgA",
            "iAEBGiMKCE5leHRTdGVwEg4KBnVybFR5cGUYASABKAcaggMKCEluZm9QYWdl",
            "EhgKC3NrdXJsUGF0dGVybhgEIAEoCUgAiAEBEh4KDHNrdXJsUGF0dGVybjJI",
            "ABiCASABKAlIAYgBARITCgZmb290ZXIYBSABKAlIAogBARIRCgRocmVmGAYg",
            "ASgJSAOIAQESCwoDYWRhGAcgASgIGicKBkhlYWRlchI9CgZiYWRnZXMYASAD",
            "KAsyLS5zYXBpLnYxLkJ1bmRsZUNvbmZpZy5CdW5kbGVBcHBsaWNhdGlvbi5J",
            "bmZvUGFnZS5CYWRnZRo+CgVCYWRnZRITCgt2ZXJzaW9uQ29kZRgBIAEoCRIZ",
            "Cg9taW5TY3JlZW5XaWR0aERwGAIgASgFIikKC0Rlc2NyaXB0aW9uEhoKDGRl",
            "c2NyaXB0aW9uMhgHIAEoCUgAiAEBGq0BCghGZWF0dXJlcxI9Cgppc19mZWF0",
            "dXJlGAQgAygLMikuc2FwaS52MS5CdW5kbGVDb25maWcuQnVuZGxlQXBwbGlj",
            "YXRpb24uSW5mb1BhZ2UuTtsDCghGb290ZXIaPgoFQmFkZ2USEwoLdmVyc2lv",
            "bkNvZGUYASABKAkSGQoPbWluU2NyZWVuV2lkdGhEcBgCIAEoBSIpCgtEZXNj",
            "cmlwdGlvbhIaCgxkZXNjcmlwdGlvbjIYByABKAlIAIgBARqtAQoIRmVhdHVy",
            "ZXMSPQoKaXNfZmVhdHVyZRgEIAMoCzIpLnNhcGkudjEuQnVuZGxlQ29uZmln",
            "LkJ1bmRsZUFwcGxpY2F0aW9uLkluZm9QYWdlLkZlYXR1cmVzLkl0ZW0anQEK",
            "CGZlYXR1cmVzGAEgASgLMi0uc2FwaS52MS5CdW5kbGVDb25maWcuQnVuZGxl",
            "QXBwbGljYXRpb24uSW5mb1BhZ2UuRmVhdHVyZXMuSXRlbSrwAwoOQnVuZGxl",
            "Q29uZmlnLkJ1bmRsZVR5cGUSIwofQlVORExFX05FWFRTVEVQX05BVElWRV9D",
            "VVNUT00QABIiCh5CVU5ETEVfTkVYVFNURVBfTkFUSVZFX0NIQU5HRRABEiMK",
            "H0JVTkRMRV9ORVhUU1RFUF9OQVRJVkVfQkFOTkVSEAISIAocQlVORExFX05F",
            "WFRTVEVQX05BVElWRV9GRUVEEAMSJAogQlVORExFX05FWFRTVEVQX05BVElW",
            "RV9QVVJDSEFTRRAEEiUKIUJVTkRMRV9ORVhUU1RFUF9OQVRJVkVfVFJBRElO",
            "R19DQVJEEAUSJAogQlVORExFX05FWFRTVEVQX1dFQktJVF9RVUlDS19SVUxF",
            "EAYSIUodQlVORExFX05FWFRTVEVQX1dFQktJVF9XRUJQQUdFEAcSIwofQlVO",
            "RExFX05FWFRTVEVQX1dFQktJVF9XRUJST09UEAgSJwojQlVORExFX05FWFRT",
            "VEVQX1dFQktJVF9JTkFQUF9XRUJST09UEAkSJgoiQlVORExFX05FWFRTVEVQ",
            "X1dFQktJVF9VUElTSF9MSVNUSU5HEAoiDwoNUGFydG5lckNvbmZpZyKlAQoH",
            "UGFja2FnZRIsCgJpZBgBIAEoCzIeLnNhcGkudjEuUGFja2FnZS5QYWNrYWdl",
            "LklkEjYKCHByb2R1Y3RJZBgCIAMoCzIkLnNhcGkudjEuQ29uZmlnUmVzcG9u",
            "c2UuUHJvZHVjdBIpCgdkb21haW5zGAMgAygLMhguc2FwaS52MS5QbGF0Zm9y",
            "bURvbWFpbhoaCglQYWNrYWdlSWQSDQoFdmFsdWUYASABKAkiRwoNUGxhdGZv",
            "cm1Eb21haW4SNgoHcGxhdGZvcm0YASABKA4yJS5zYXBpLnYxLkNvbmZpZ1Jl",
            "c3BvbnNlLkNyZWRpdENhcmRDb25maWcSCwoDdXJsGAIgASgJIpICCghLZXlW",
            "YWx1ZRISCghkYXRhVHlwZRgBIAEoDRINCgNrZXkYAiABKAlIAIgBARIPCgVp",
            "bnQzMhgDIAEoDUgBiAEBEg8KBWJvb2wzGAQgASgISAKIAQESEgoFaW50NjQY",
            "BSABKANIA4gBARIVCghkb3VibGUzMhgGIAEoAkgEiAEBEhMKBmRvdWJsZRgH",
            "IAEoAUgFiAEBEhUKCHN0cmluZzMyGAggASgJSAaIAQESEAoDYnl0GAkgASgM",
            "SAeIAQE6AggBQgYKBF9rZXlCCAoGX2ludDMyQggKBl9ib29sM0IICgZfaW50",
            "NjRCCwoJX2RvdWJsZTMyQgkKB19kb3VibGVCCwoJX3N0cmluZzMyQgYKBF9i",
            "eXQiRAoJVGltZVJhbmdlEhsKE2xhc3RVcGRhdGVEYXRlVGltZVgUIAEoAxIT",
            "CgtyYW5nZUludFNlYxgBIAEoBUoECAIQA1IDOTg0IpgDCg5XZWJraXRUcmln",
            "Z2VyEjUKBHR5cGUYASABKA4yJy5zYXBpLnYxLldlYmtpdFRyaWdnZXIuV2Vi",
            "a2l0VHJpZ2dlclR5cGUSGgoNZXhhY3RVcmxNYXRjaBgCIAEoCUgAiAEBEh4K",
            "EXBhdGhFeHByZXNzaW9uTWF0Y2gYAyABKAlIAIgBARIZCgx1cmxDb250YWlu",
            "cxgEIAEoCUgAiAEBEhwKEXJlcXVlc3RIZWFkZXJOYW1lGAUgASgJSACIAQES",
            "IwoWcmVxdWVzdEhlYWRlclZhbHVlQ29udGFpbhgGIAEoCUgAiAEBEhkKDHJl",
            "cXVlc3RIZWFkElcYByABKAsyIi5zYXBpLnYxLldlYmtpdFRyaWdnZXIuS2V5",
            "VmFsdWVIABJYCgtyZXNwb25zZUhlYRgIIAEoCzIiLnNhcGkudjEuV2Via2l0",
            "VHJpZ2dlci5LZXlWYWx1ZUgAQgcKBWNvbmRpdGlvblIoEiYKBVByb3h5GMkB",
            "IAEoCUgBiAEBQhgKFl9leGFjdFVybE1hdGNoX3BhdGhFeHByZXNzaW9uTWF0",
            "Y2hfdXJsQ29udGFpbnNfcmVxdWVzdEhlYWRlck5hbWVfcmVxdWVzdEhlYWRl",
            "clZhbHVlQ29udGFpbl9yZXF1ZXN0SGVhZGVyX3Jlc3BvbnNlSGVhZGVyIqEB",
            "ChNXZWJraXRUcmlnZ2VyVHlwZRIRCg1XRUJLSVRfRVhBQ1QQABISCg5XRUJL",
            "SVRfUkVRVUVTVBABEhMKD1dFQktJVF9SRVNQT05TRRACEhIKDldFQktJVF9Q",
            "QVRIEAMSFgoSV0VCS0lUX1VSTF9DT05UQUlOEAQSHQoZV0VCS0lUX1JFUVVF",
            "U1RfSEVBREVSX05BTUUQBSK7BgoJUGFydG5lckFkEhEKCXB1Ymxpc2hlchgB",
            "IAEoCRIKCgJpZBgCIAEoCRIUCgxzdG9yZVZlcnNpb24YAyABKAkSEwoLcmF0",
            "aW5nQ291bnQYBCABKAUSHwoXYWRVbml0SWRQb3N0RGVsaXZlcnlNYW4YBSAB",
            "KAkSGgoScHJvZHVjdElkZW50aWZpZXIYBiABKAkSEAoIc2t1VXJsRW4YByAB",
            "KAkSEAoIc2t1VXJsQ24YCCABKAkSEQoJaWNvblVybEVuGAkgASgJEhEKCWlj",
            "b25VcmxDbhgKIAEoCRISCgpzaG9ydFRpdGxlGAsgASgJEg8KB3Byb2R1Y3QY",
            "DCABKAkSDQoFdmFyaWEYDSABKAkSGAoQcmVjb21tZW5kYXRpb25MZXZlbBgO",
            "IAEoBRIYChBhZFVybEFuZHJvaWRQaG9uZRgPIAEoCRIZChFhZFVybEFuZHJv",
            "aWRUYWJsZXQYECABKAkSFAoMYWRVcmxEZXNrdG9wGBEgASgJEjQKBHR5cGUY",
            "EiABKA4yJi5zYXBpLnYxLlBhcnRuZXJBZC5QYXJ0bmVyQWRUeXBlEh8KF2F3",
            "YXJkZWRQb2ludHNNdWx0aXBsaWVyGBMgASgFEh0KFWFkdmVydGlzZW1lbnRQ",
            "b29sVGV4dBgUIAEoCRIkChxyZXdhcmRQb2ludFN0b3JlVmVyc2lvbkNvZGUY",
            "FSABKAUSIorJ2SAgASgFSgQIvCggbCIfCghWcG5TdGF0ZRIHCgM1NzAQABIH",
            "CgM1OTYQASJLCg9QYXJ0bmVyQWRUeXBlEgkKBUZFRUQQABILCgdBRENPTE9O",
            "EAESEAoMSU5FRURPUkFTSU5HEAISFAoQQ1VTVE9NRElNQUdFQURTEAMiRgoL",
            "VXNlclNldHRpbmcSEAoIc2V0dGluZ3MYASADKAcaIAoIU2V0dGluZ3MSDgoG",
            "bmFtZUlkGAEgASgJIpACCgpVc2VyU3RhdHVzEjoKDnByZW1pdW1TdGF0dXMY",
            "ASABKA4yIi5zYXBpLnYxLlVzZXJTdGF0dXMuUHJlbWl1bVN0YXR1cxIbCghl",
            "eHBpcmVBdBgCIAEoDUgAiAEBEiUKHGlzRmlyc3RUaW1lRGV2aWNlQXBwQWN0",
            "aXZhdGlvbhgDIAEoCBIQCghzdGF0dXNJZBgEIAEoBSLiAQoNUHJlbWl1bVN0",
            "YXR1cxIOCgpQUkVNSVVNMzYwEAASFAoQUFJFTUlVTTM2MF9GUkVFEAESDwoL",
            "UFJFTUlVTTM2MBACEhgKFFBSRU1JVU0zNjBfTkVXX1VTRVIQAxIXChNQUkVN",
            "SVVNMzYwX1VQR1JBREUQBBIeChpQUkVNSVVNMzYwX0RFVl9BVVRPTUFUSUNf",
            "SVNTVRAFEh8KG1BSRU1JVU0zNjBfUFJPTU9fQVVUT01BVElDX0lTU1UQBhoS",
            "CghFeHRyYUluEgYKAjYwEAIiJwoPU2lnbmluUmVzcG9uc2USFAoMYXV0aG9y",
            "aXphdGlvbhgBIAEoCSLcAQoUU2lnbmluV2l0aFRva2VuUmVxdWVzdBIQCghl",
            "bWFpbEFkZHIYASABKAkSDQoFdG9rZW4YAiABKAkSHwoScmVkZWVtQWN0aXZl",
            "Rm9yTW9udGgYAyABKAhIAIgBARIhChRyZWRlZW1BY3RpdmVGb3JZZWFyGAQg",
            "ASgISAGIAQESIwoWcmVmZXJyYWxFeHRlcm5hbEFjdGl2aXR5GAUgASgISAKI",
            "AQFCFQoTX3JlZGVlbUFjdGl2ZUZvck1vbnRoQhcKFV9yZWRlZW1BY3RpdmVG",
            "b3JZZWFyQhkKF19yZWZlcnJhbEV4dGVybmFsQWN0aXZpdHkiKgoVU2lnbmlu",
            "V2l0aFRva2VuUmVzcG9uc2USEQoJYXBpVG9rZW4YASABKAkiHwoNU2lnbm91",
            "dFJlcXVlc3QSDgoGYXBpVG9rZW4YASABKAkiEAoOU2lnbm91dFJlc3BvbnNl",
            "Ig4KDENvbmZpZ1JlcXVlc3QirQQKDkNvbmZpZ1dpbmRvd3MSpAEKFkRldmlj",
            "ZVNwZWNpZmljQ29uZmlndXJhdGlvbhgBIAEoCzI8LnNhcGkudjEuQ29uZmln",
            "V2luZG93cy5EZXZpY2VTcGVjaWZpY0NvbmZpZ3VyYXRpb24uVnBuU2RrQ29u",
            "ZmlnEocBCghmYWN0b2lkcxgCIAEoCzJ1LnNhcGkudjEuQ29uZmlnV2luZG93",
            "cy5EZXZpY2VTcGVjaWZpY0NvbmZpZ3VyYXRpb24uQnVuZGxlQXBwbGljYXRp",
            "b24uSW5mb1BhZ2UuRmFjdG9pZDo8AQhmYWN0b2lkczar1QMSugEKCVZwblNk",
            "a0NvbmZpZxIVCglwdWJsaXNoZXIYASADKAlCAhACEkoKBmxpbW92ZRgEIAEo",
            "CzI6LnNhcGkudjEuQ29uZmlnV2luZG93cy5EZXZpY2VTcGVjaWZpY0NvbmZp",
            "Z3VyYXRpb24uVnBuU2RrQ29uZmlnEm8KCGV4cGVyaW1lGAUgASgLMl0uc2Fw",
            "aS52MS5Db25maWdXaW5kb3dzLkRldmljZVNwZWNpZmljQ29uZmlndXJhdGlv",
            "bi5WcG5TZGtDb25maWcuTmV0d29ya0F2YWlsYWJpbGl0eVRlc3QSEgoKdXNl",
            "RnJlZ2lzGAYgASgIEhUKDWlkbGVEaXNjb25uZWN0GAkgASgFEhcKD3ZwblNl",
            "cnZlclRpbWVvdXQYCiABKAUiywEKE05ldHdvcmtBdmFpbGFiaWxpdHlUZXN0",
            "Eg8KB2VuYWJsZWQYASABKAgSEAoIdGFyZ2V0VXJsGAIgASgJEisKE2ludGVy",
            "dmFsU2Vjb25kc1dhaXRlZBgDIAEoBUgAiAEBEiMKG2ludGVydmFsU2Vjb25k",
            "c1VucHJvYmVkTWF4GAQgASgFSAGIAQESHwoXZXhwb25lbnRpYWxCYWNrb2Zm",
            "Rmlyc3RSdW4YBSABKAVCFgoUX2ludGVydmFsU2Vjb25kc1dhaXRlZEIeChxf",
            "aW50ZXJ2YWxTZWNvbmRzVW5wcm9iZWRNYXgqxAEKCFByb2R1Y3RJZBIRCg1Q",
            "RVJTT05BTDM2MF8xEAASEQoNUEVSU09OQUwzNjBfMhABEhEKDVBFUlNPTkFM",
            "MzYwXzUQAhISCg5QRVJTT05BTDM2MF8yNBADEhISDkNPTVBBTlkzNjBfMTAw",
            "EAQSEgoOQ09NUEFOWTM2MF8xNTAwEAUSEgoOQ09NUEFOWTM2MF8yNTAwEAYS",
            "EwoPQ09NUEFOWTM2MF8xMF9QUE0QB0IB+AE="));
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
            new proxy::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo), global::Foundation.UnifiedApi.Rpc.DeviceInfo.Parser, new[]{ "Os", "Token", "DataRx4", "Manufact", "Models", "BuildVersion", "SdkVersion", "FirstRx4", "ApplicationId" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.DeviceInfo.Types.Platform) }, null, null),
            new proxy::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninRequest), global::Foundation.UnifiedApi.Rpc.SigninRequest.Parser, new[]{ "EmailAddr", "Url", "Name" }, null, null, null, null),
            new proxy::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus), global::Foundation.UnifiedApi.Rpc.ResponseStatus.Parser, new[]{ "Errno", "Message", "ResultCod" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ResponseStatus.Types.Errno) }, null, null),
            new proxy::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig), global::Foundation.UnifiedApi.Rpc.BundleConfig.Parser, new[]{ "BundleInfos" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleType) }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Parser, new[]{ "Trigger", "InfoPage" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.NextStep), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.NextStep.Parser, new[]{ "UrlType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Parser, new[]{ "Skurl", "Skurl2", "Footer", "Href", "Ada" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Header), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Header.Parser, new[]{ "Badges" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Badge), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Badge.Parser, new[]{ "VersionCode", "MinScreenWidthDp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Description), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Description.Parser, new[]{ "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Factoid), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Factoid.Parser, new[]{ "IsFeature" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Features), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Features.Parser, new[]{ "IsFeature", "Features" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Features.Types.Item), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Features.Types.Item.Parser, new[]{ "Id", "Title", "Description" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Features.Types.Item.Types.Type) }, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Footer), global::Foundation.UnifiedApi.Rpc.BundleConfig.Types.BundleApplication.Types.InfoPage.Types.Footer.Parser, new[]{ "Description" }, null, null, null, null)})})}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Package), global::Foundation.UnifiedApi.Rpc.Package.Parser, new[]{ "Id", "ProductId", "Domains" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.Package.Types.Id) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.KeyValue), global::Foundation.UnifiedApi.Rpc.KeyValue.Parser, new[]{ "DataType", "Key", "Int32", "Bool3", "Int64", "Double32", "Double", "String32", "Byt" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.KeyValue.Types.DataType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.TimeRange), global::Foundation.UnifiedApi.Rpc.TimeRange.Parser, new[]{ "LastUpdateDateTimeX", "RangeIntSec" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger), global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Parser, new[]{ "Type", "ExactUrlMatch", "PathExpressionMatch", "UrlContains", "RequestHeaderName", "RequestHeaderValueContain", "RequestHead", "ResponseHea", "Proxy" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.WebkitTrigger.Types.WebkitTriggerType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PartnerAd), global::Foundation.UnifiedApi.Rpc.PartnerAd.Parser, new[]{ "Publisher", "Id", "StoreVersion", "RatingCount", "AdUnitIdPostDeliveryMan", "ProductIdentifier", "SkuUrlEn", "SkuUrlCn", "IconUrlEn", "IconUrlCn", "ShortTitle", "Product", "Varia", "RecommendationLevel", "AdUrlAndroidPhone", "AdUrlAndroidTablet", "AdUrlDesktop", "Type", "AwardedPointsMultiplier", "AdvertisementPoolText", "RewardPointStoreVersionCode" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.PartnerAd.Types.VpnState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserSetting), global::Foundation.UnifiedApi.Rpc.UserSetting.Parser, new[]{ "DataType", "Key", "Settings" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UserSetting.Types.SettingKey) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserStatus), global::Foundation.UnifiedApi.Rpc.UserStatus.Parser, new[]{ "PremiumStatus", "ExpireAt", "IsFirstTimeDeviceAppActivation", "StatusId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UserStatus.Types.WindowsParams), global::Foundation.UnifiedApi.Rpc.UserStatus.Types.WindowsParams.Parser, null, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninResponse), global::Foundation.UnifiedApi.Rpc.SigninResponse.Parser, new[]{ "Authorization" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninWithTokenRequest), global::Foundation.UnifiedApi.Rpc.SigninWithTokenRequest.Parser, new[]{ "EmailAddr", "Token", "RedeemActiveForMonth", "RedeemActiveForYear", "ReferralExternalActivity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SigninWithTokenResponse), global::Foundation.UnifiedApi.Rpc.SigninWithTokenResponse.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignoutRequest), global::Foundation.UnifiedApi.Rpc.SignoutRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignoutResponse), global::Foundation.UnifiedApi.Rpc.SignoutResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigRequest), global::Foundation.UnifiedApi.Rpc.ConfigRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigWindows), global::Foundation.UnifiedApi.Rpc.ConfigWindows.Parser, new[]{ "DeviceSpecificConfiguration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Parser, new[]{ "Authorization", "Gprs", "PartnerConfig", "RedeemServices", "OfferServices", "WebkitTriggers", "Products", "Packages", "CreditCard", "GooogleUrlConfig", "CreditCardExtUrls", "EmailLicenseSendTimes", "SignupMail", "BandwidthCueUrl", "HeartBeatInSec", "DefaultHostStaticIpRange", "DefaultStaticHost", "GprStaticHost", "GprStaticIpWindows", "NewUserBonusActivityPackage", "BandwidthRemainingZeroUrl", "SupportedLanguages", "VpnSdkConfig", "DeviceSpecificConfiguration" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Parser, new[]{ "Id", "VpnState", "ApiToken", "Title", "Price", "Currency", "PricePerMonth", "Duration", "PaymentType", "Variant", "Description", "Category", "SupportedLanguages", "TrafficLimit", "Domain", "ExpirAtCsvDateTime", "ExpirAtString", "IntExpirAtTimeX", "IapProductId", "UpgradeTargetProductId", "LocalPrice", "AdvertisementPoolText", "GracePeriodInHr" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.ProductType), typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.DurationUnit), typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.Product.Types.PaymentType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Parser, new[]{ "FormType", "Address" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.CreditCardConfig.Types.FormType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.GPRConfig.Parser, new[]{ "RetryTimes", "RetryDelayInSec", "RetryErrno" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Parser, new[]{ "Publisher", "Limove", "Experime", "UseFregis", "IdleDisconnect", "VpnServerTimeout" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest), global::Foundation.UnifiedApi.Rpc.ConfigResponse.Types.VpnSdkConfig.Types.NetworkAvailabilityTest.Parser, new[]{ "Enabled", "TargetUrl", "IntervalSecondsWaited", "IntervalSecondsUnprobedMax", "ExponentialBackoffFirstRun" }, null, null, null, null)})}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.CreditCard), global::Foundation.UnifiedApi.Rpc.CreditCard.Parser, new[]{ "CreditCardId", "CreditCardForm", "MaskedNumber", "CreditCardName", "MonthExpired", "YearExpired", "Token", "Address", "Type", "RecentlyModifiedTime", "LastFour" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.CreditCard.Types.Address), global::Foundation.UnifiedApi.Rpc.CreditCard.Types.Address.Parser, new[]{ "Street", "City", "Country", "State", "Zip" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PurchaseRequest), global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Parser, new[]{ "ApiToken", "Type", "PaypalReferenceId", "IapPayload", "IapSignature", "Url" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.PurchaseRequest.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellData), global::Foundation.UnifiedApi.Rpc.UpsellData.Parser, new[]{ "DataType", "UpsellProduct", "KeyValues", "Image", "ImageAspectRatio", "ImageRedirectUrl", "RecommendedFor", "Title", "Description" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UpsellData.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PurchaseResponse), global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Parser, new[]{ "Authorization", "UpgradeOfferUrl", "ApiToken", "ResultCod", "PurchaseStatus", "Url", "NextStep", "Product", "Responsible", "WaitTime" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.PurchaseResponse.Types.PurchaseStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest), global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest.Parser, new[]{ "ApiToken", "Options", "Duration", "Type" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseRequest.Types.Option) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseResponse), global::Foundation.UnifiedApi.Rpc.UpsellPurchaseResponse.Parser, new[]{ "Authorization", "ResultCod", "PurchaseStatus", "NextStep", "Product" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.UpsellPurchaseResponse.Types.PurchaseStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.StatusRequest), global::Foundation.UnifiedApi.Rpc.StatusRequest.Parser, new[]{ "ProxyParams", "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ProxyParams), global::Foundation.UnifiedApi.Rpc.ProxyParams.Parser, new[]{ "VpnAuthToken", "Uuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.StatusResponse), global::Foundation.UnifiedApi.Rpc.StatusResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod", "WebkitTriggers", "Product" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BNLinkRequest), global::Foundation.UnifiedApi.Rpc.BNLinkRequest.Parser, new[]{ "ApiToken", "MacAddr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BNLinkResponse), global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Parser, new[]{ "Authorization", "BnLinkStatus" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.BNLinkResponse.Types.LinkStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkRequest), global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkRequest.Parser, new[]{ "ApiToken", "MacAddr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse), global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse.Parser, new[]{ "Authorization", "MagicLinkStatus" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.Vpn360MagicLinkResponse.Types.LinkStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SDRequest), global::Foundation.UnifiedApi.Rpc.SDRequest.Parser, new[]{ "ApiToken", "IosSdToken", "ToMessenger" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SDResponse), global::Foundation.UnifiedApi.Rpc.SDResponse.Parser, new[]{ "Authorization", "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthRequest), global::Foundation.UnifiedApi.Rpc.BandwidthRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthStatus), global::Foundation.UnifiedApi.Rpc.BandwidthStatus.Parser, new[]{ "IsLimitReachedAlertEnabled", "StartDate", "EndDate", "NextUpdateTime", "RenewType", "AccountType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthResponse), global::Foundation.UnifiedApi.Rpc.BandwidthResponse.Parser, new[]{ "Authorization", "BandwidthCue", "StartDate", "EndDate", "RemainingOffPeakDownloadKB", "RemainingPeakDownloadKB", "RemainingOffPeakUploadKB", "RemainingPeakUploadKB", "Version", "NextUpdateTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedRequest), global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthCooldown), global::Foundation.UnifiedApi.Rpc.BandwidthCooldown.Parser, new[]{ "StartDate", "EndDate", "RemainingOffPeakDownloadKB", "RemainingPeakDownloadKB", "RemainingOffPeakUploadKB" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedResponse), global::Foundation.UnifiedApi.Rpc.BandwidthLimitReachedResponse.Parser, new[]{ "ResultCod", "NextUpdateTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeRequest), global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeRequest.Parser, new[]{ "ApiToken", "MessageIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeResponse), global::Foundation.UnifiedApi.Rpc.ClientNotificationAcknowledgeResponse.Parser, new[]{ "Authorization" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ReferrerRequest), global::Foundation.UnifiedApi.Rpc.ReferrerRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ReferrerResponse), global::Foundation.UnifiedApi.Rpc.ReferrerResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod", "Referrer" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.ReferrerResponse.Types.ReferrerInfo), global::Foundation.UnifiedApi.Rpc.ReferrerResponse.Types.ReferrerInfo.Parser, new[]{ "MarketCode", "ReferrerId", "ReferrerCreditAmount", "PersonalCreditAmount" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignupRequest), global::Foundation.UnifiedApi.Rpc.SignupRequest.Parser, new[]{ "ApiToken", "Url", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SignupResponse), global::Foundation.UnifiedApi.Rpc.SignupResponse.Parser, new[]{ "Authorization", "ResultCod", "OptUngrade", "Url", "NextStep" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SetPasswordRequest), global::Foundation.UnifiedApi.Rpc.SetPasswordRequest.Parser, new[]{ "ApiToken", "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.SetPasswordResponse), global::Foundation.UnifiedApi.Rpc.SetPasswordResponse.Parser, new[]{ "Authorization" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthRequest), global::Foundation.UnifiedApi.Rpc.VPNAuthRequest.Parser, new[]{ "ApiToken", "TokenType" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthRequest.Types.TokenType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthResponse), global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Parser, new[]{ "Authorization", "Url", "AuthMethod", "ApiToken" }, null, new[]{ typeof(global::Foundation.UnifiedApi.Rpc.VPNAuthResponse.Types.AuthMethod) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WinStoreAuthRequest), global::Foundation.UnifiedApi.Rpc.WinStoreAuthRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.WinStoreAuthResponse), global::Foundation.UnifiedApi.Rpc.WinStoreAuthResponse.Parser, new[]{ "Authorization", "Login", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PasswatchRequest), global::Foundation.UnifiedApi.Rpc.PasswatchRequest.Parser, new[]{ "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.PasswatchResponse), global::Foundation.UnifiedApi.Rpc.PasswatchResponse.Parser, new[]{ "Authorization" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest), global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Parser, new[]{ "ApiToken", "SingleAppDeviceConfig" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Types.AdaChatConfigParameterList), global::Foundation.UnifiedApi.Rpc.AdaChatConfigRequest.Types.AdaChatConfigParameterList.Parser, new[]{ "AutomaticMode", "Location", "Manufact", "MobilePhone", "Models", "MscCustomer", "MscLocale", "MscLocationList", "MscOnlineShopper", "Os", "OsBuildVersion", "OsLanguage", "OsName", "OsReleaseVersion", "PayUmProduct", "ShowUpSell", "SdkVersion", "UserEmail", "UserId" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.AdaChatConfigResponse), global::Foundation.UnifiedApi.Rpc.AdaChatConfigResponse.Parser, new[]{ "Authorization", "ResultCod", "AdaChatConfigParameterList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.RedeemRequest), global::Foundation.UnifiedApi.Rpc.RedeemRequest.Parser, new[]{ "ApiToken", "RedeemRequest_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.RedeemResponse), global::Foundation.UnifiedApi.Rpc.RedeemResponse.Parser, new[]{ "Authorization", "ApiToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.GoogleSigninRequest), global::Foundation.UnifiedApi.Rpc.GoogleSigninRequest.Parser, new[]{ "ApiToken", "MacAddress" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.GoogleSigninResponse), global::Foundation.UnifiedApi.Rpc.GoogleSigninResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod", "Url", "NextStep" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.USigninRequest), global::Foundation.UnifiedApi.Rpc.USigninRequest.Parser, new[]{ "ApiToken", "GoogleToken", "HttpReferrer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.USigninResponse), global::Foundation.UnifiedApi.Rpc.USigninResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod", "Url", "NextStep" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UJwtRequest), global::Foundation.UnifiedApi.Rpc.UJwtRequest.Parser, new[]{ "ApiToken", "MacAddress" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.UJwtResponse), global::Foundation.UnifiedApi.Rpc.UJwtResponse.Parser, new[]{ "Authorization", "ResultCod" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtByTokenRequest), global::Foundation.UnifiedApi.Rpc.JwtByTokenRequest.Parser, new[]{ "Token" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtByTokenResponse), global::Foundation.UnifiedApi.Rpc.JwtByTokenResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtRefreshRequest), global::Foundation.UnifiedApi.Rpc.JwtRefreshRequest.Parser, new[]{ "ApiToken", "ResultCod" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.UnifiedApi.Rpc.JwtRefreshResponse), global::Foundation.UnifiedApi.Rpc.JwtRefreshResponse.Parser, new[]{ "Authorization", "ApiToken", "ResultCod" }, null, null, null, null)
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
