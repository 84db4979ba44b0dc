/*
 * Builds and exposes the protobuf file descriptor for the AuthorizationString message, its nested
 * UserProfile and Package messages, and its four enum types. The static constructor decodes an
 * embedded Base64 descriptor and binds it to the matching CLR types and their parsers.
 * Google.Protobuf reflection reads message metadata through this descriptor.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace Foundation.Vpn.Security {
  /// <summary>Holder for reflection information of the AuthorizationString messages</summary>
  internal static class AuthorizationStringReflection {

    #region Descriptor
    /// <summary>File descriptor of the AuthorizationString messages</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the descriptor built by the static constructor, which the runtime runs before this
      // getter's first use. If building failed, access throws TypeInitializationException rather
      // than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and not changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, and the runtime serializes it across threads, so no
    /// locking is needed here.
    /// </summary>
    static AuthorizationStringReflection() {
      // Joins the Base64 pieces and decodes them into serialized descriptor bytes. A malformed
      // piece would make FromBase64String throw FormatException, leaving the whole type unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiNTZWN1cml0eS9BdXRob3JpemF0aW9uU3RyaW5nLnByb3RvGgVmL3Byb3RvIpsF",
            "ChFBdXRob3JpemF0aW9uU3RyaW5nEhEKCVRva2VuQ2h1bmsYASADKAwSQQoIUGxh",
            "dGZvcm0YAiABKA4yLy5QdXJrLkFkbWluaXN0cmF0aW9uLkF1dGhvcml6YXRpb25T",
            "dHJpbmcuUGxhdGZvcm0STQoOU2VjdXJpdHlQcm90b2NvbBgDIAEoDjI1LlB1cmsu",
            "QWRtaW5pc3RyYXRpb24uQXV0aG9yaXphdGlvblN0cmluZy5Qcm90b2NvbBJDCglO",
            "ZXR3b3JrSWQYBCABKA4yMC5QdXJrLkFkbWluaXN0cmF0aW9uLkF1dGhvcml6YXRp",
            "b25TdHJpbmcuTmV0d29yaxITCgtOZXR3b3JrU3RhdGUYBSABKAkSRQoKQXBwTmFt",
            "ZUlkGAYgASgOMjEuUHVyay5BZG1pbmlzdHJhdGlvbi5BdXRob3JpemF0aW9uU3Ry",
            "aW5nLkFwcE5hbWUSDQoFQXBwSWQYByABKAkSDwoHQWRkaXRpb24YCCABKAkaYQoL",
            "VXNlclByb2ZpbGUSDgoGVXNlcklkGAEgASgJEjcKB1BhY2thZ2UYAiADKAsyJi5Q",
            "dXJrLkFkbWluaXN0cmF0aW9uLlVzZXJQcm9maWxlLlBhY2thZ2USCwoDRGF0GAMg",
            "ASgMGiwKB1BhY2thZ2USEgoKRXhwaXJ0eUtleRgBIAEoCRIMCgREYXRhGAIgASgJ",
            "ImoKCFBsYXRmb3JtEgcKA0FsbBAAEgcKA0lvUxABEgsKB0FuZHJvaWQQAhIJCgVX",
            "aW5kbxADEgsKB01hY09TWDEQBBIfChtBcHBsZVdhdGNoT3JBcHBsZVdhdGNoSG9z",
            "dBAFIjoKCFByb3RvY29sEgcKA1RjcBAAEgsKB1RjcFNzbEEQARIMCghVZHBEdGxz",
            "EAISCgoGVGxzSHlCEAMiXwoHTmV0d29yaxIHCgNBbGwQABIRCg1DbHVzdGVyTmV0",
            "d29yaxABEgsKB1B1YmxpYzQQAhISCg5QdWJsaWNJcHY0TG93ZXIQAxILCgdQdWJs",
            "aWM2EAQiZgoHQXBwTmFtZRIHCgNBbGwQABIJCgVBcHBWMhABEgkKBUFwcFYzEAIS",
            "CwoHQXBwVjNTdXIQAxILCgdBcHBWNFZpZhAEEgsKB0FwcFY0S2lkEAUSCQoFQXBw",
            "VjUQBhIJCgVBcHBWNhAHYgZwcm90bzM="));
      // Passes an empty dependency array, so the descriptor is built without references to other
      // files. The type-info tree mirrors the message nesting. AuthorizationString lists eight
      // property names, no oneofs and four enums, with UserProfile (three properties) and its
      // Package (two) nested inside. The property names are matched to the descriptor's fields in
      // order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[0],
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Security.AuthorizationString), global::Foundation.Vpn.Security.AuthorizationString.Parser, new[]{ "TokenChunk", "Platform", "SecurityProtocol", "NetworkId", "NetworkState", "AppNameId", "AppId", "Addition" }, null, new[]{ typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.Platform), typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.Protocol), typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.Network), typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.AppName) }, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.UserProfile), global::Foundation.Vpn.Security.AuthorizationString.Types.UserProfile.Parser, new[]{ "UserId", "Package", "Dat" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Security.AuthorizationString.Types.UserProfile.Types.Package), global::Foundation.Vpn.Security.AuthorizationString.Types.UserProfile.Types.Package.Parser, new[]{ "ExpirtyKey", "Data" }, null, null, null)})})
          }));
    }
    #endregion

  }
}

#endregion Messages
