/*
 * Builds and exposes the protobuf file descriptor for the AuthorizationString message set. The
 * static constructor first calls RuntimeInitializer, then joins string pieces fetched by integer
 * key into base64 text and decodes it into descriptor bytes. Those bytes go to
 * FileDescriptor.FromGeneratedCode along with a type map that binds AuthorizationString, its
 * nested UserProfile and Package messages, and four enums to their CLR types and parsers.
 * Descriptor hands back the cached result.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using RuntimeInitializer = global::oQXNbdnJsfaWsEUWE6.M79oLcBwcEvupe3TNS;
using Strings = global::zXirxr2EBHsb2QfSMm.vL4iSbXrnKa9u9iMKX;
namespace Foundation.Vpn.Identity {

  /// <summary>Holder for reflection information generated from Identity/authorization_string.proto</summary>
  internal static class AuthorizationStringReflection {

    #region Descriptor
    /// <summary>File descriptor for Identity/authorization_string.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The CLR runs the static constructor before this first read, so the field is already set;
      // if that constructor threw, every access raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, inside the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static AuthorizationStringReflection() {
      RuntimeInitializer.NNAIDKAPMMHMHLEOLFOMOJOLCLFBLDNOICEO();
      // The pieces are concatenated in key order before decoding, so reordering or dropping one
      // changes the bytes or makes FromBase64String throw FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          Strings.WvlHoVup1d(10584) + Strings.WvlHoVup1d(10708) + Strings.WvlHoVup1d(10832) + Strings.WvlHoVup1d(10956) + Strings.WvlHoVup1d(11080) + Strings.WvlHoVup1d(11204) + Strings.WvlHoVup1d(11328) + Strings.WvlHoVup1d(11452) + Strings.WvlHoVup1d(11576) + Strings.WvlHoVup1d(11700) + Strings.WvlHoVup1d(11824) + Strings.WvlHoVup1d(11948) + Strings.WvlHoVup1d(12072) + Strings.WvlHoVup1d(12196) + Strings.WvlHoVup1d(12320) + Strings.WvlHoVup1d(12444) + Strings.WvlHoVup1d(12568) + Strings.WvlHoVup1d(12692) + Strings.WvlHoVup1d(12816) + Strings.WvlHoVup1d(12940) + Strings.WvlHoVup1d(13064) + Strings.WvlHoVup1d(13188) + Strings.WvlHoVup1d(13312) + Strings.WvlHoVup1d(13436) + Strings.WvlHoVup1d(13560) + Strings.WvlHoVup1d(13684) + Strings.WvlHoVup1d(13808) + Strings.WvlHoVup1d(13932) + Strings.WvlHoVup1d(14056) + Strings.WvlHoVup1d(14180) + Strings.WvlHoVup1d(14304));
      // The empty dependency array means the descriptor imports no other proto files. Each name
      // array is matched by position to the fields of its message, and the enum and nested-type
      // arrays follow declaration order. Key 14554 appears in both the AuthorizationString and
      // UserProfile name lists, so both messages reuse that same field-name string.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Identity.AuthorizationString), global::Foundation.Vpn.Identity.AuthorizationString.Parser, new[]{ Strings.WvlHoVup1d(14380), Strings.WvlHoVup1d(14404), Strings.WvlHoVup1d(14424), Strings.WvlHoVup1d(14448), Strings.WvlHoVup1d(14468), Strings.WvlHoVup1d(14488), Strings.WvlHoVup1d(14518), Strings.WvlHoVup1d(14554), Strings.WvlHoVup1d(14568), Strings.WvlHoVup1d(14586), Strings.WvlHoVup1d(14614), Strings.WvlHoVup1d(14642), Strings.WvlHoVup1d(14660), Strings.WvlHoVup1d(14676), Strings.WvlHoVup1d(14688), Strings.WvlHoVup1d(14706), Strings.WvlHoVup1d(14726), Strings.WvlHoVup1d(14744), Strings.WvlHoVup1d(14782) }, null, new[]{ typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.Platform), typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.Protocol), typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.Network), typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.AppName) }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile), global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Parser, new[]{ Strings.WvlHoVup1d(14554), Strings.WvlHoVup1d(14808), Strings.WvlHoVup1d(14828) }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package), global::Foundation.Vpn.Identity.AuthorizationString.Types.UserProfile.Types.Package.Parser, new[]{ Strings.WvlHoVup1d(14850), Strings.WvlHoVup1d(14872) }, null, null, null)})
          })
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
