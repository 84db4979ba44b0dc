/*
 * Adds OpenVPN login credentials, the cipher and the transport flag to the common Server model.
 * Subclass constructors call SetConstAttributes to fix UseUdp and VpnLib. Their FromJObject
 * factories call Initialize, which first lets Server.Initialize read the common keys and then
 * reads the user name, password and cipher name. The two static helpers convert between a cipher
 * name and EncryptionAlgorithm.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
  public abstract class OvpnServer : Velbelor.Windows.Logic.VPN.Server.Server
  {
    public const string JsonKeyUserName = "username";
    public const string JsonKeyPassword = "password";
    public const string JsonKeyEncryptionAlgorithm = "encryption_algorithm";
    public string UserName;
    public string Password;
    public bool UseUdp;
    public EncryptionAlgorithm CipherMethod;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected OvpnServer()
    {
      RuntimeGuard.Instance.Check();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected OvpnServer(
      string id,
      bool isPremium,
      int port,
      string address,
      string userName,
      string password,
      EncryptionAlgorithm encryptionAlgorithm)
      : base(id, isPremium, port, address)
    {
      RuntimeGuard.Instance.Check();
      this.UserName = userName;
      this.Password = password;
      this.CipherMethod = encryptionAlgorithm;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void SetConstAttributes(bool useUdp, VpnLib vpnLib)
    {
      // Each subclass constructor calls this, and a later call, as in the anti-block subclasses,
      // overwrites the earlier values.
      this.UseUdp = useUdp;
      this.VpnLib = vpnLib;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static void Initialize(OvpnServer ovpnServer, Newtonsoft.Json.Linq.JObject ovpnJObject)
    {
      // This must run first so the common fields are set before the OpenVPN-specific ones. Each
      // lookup throws if its key is absent, because GetValue then returns null.
      Velbelor.Windows.Logic.VPN.Server.Server.Initialize(ovpnServer, ovpnJObject);
      ovpnServer.UserName = ovpnJObject.GetValue(StringTable.Instance.Get(1392)).ToObject<string>();
      ovpnServer.Password = ovpnJObject.GetValue(StringTable.Instance.Get(1412)).ToObject<string>();
      ovpnServer.CipherMethod = OvpnServer.GetEncryptionAlgorithmType(ovpnJObject.GetValue(StringTable.Instance.Get(1432)).ToObject<string>());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static EncryptionAlgorithm GetEncryptionAlgorithmType(string cipherName)
    {
      // Lower-casing makes the match case-insensitive on the caller's side. A name matching none
      // of the three entries falls through to Bf, and a null name throws here.
      string str = cipherName.ToLower();
      if (str == StringTable.Instance.Get(1476))
        return EncryptionAlgorithm.Aes128;
      if (str == StringTable.Instance.Get(1492))
        return EncryptionAlgorithm.Aes192;
      return str == StringTable.Instance.Get(1508) ? EncryptionAlgorithm.Aes256 : EncryptionAlgorithm.Bf;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetEncryptionAlgorithmString(EncryptionAlgorithm cipherMethod)
    {
      // Every value other than the three AES members, Bf included, maps to the default entry.
      switch (cipherMethod)
      {
        case EncryptionAlgorithm.Aes128:
          return StringTable.Instance.Get(1524);
        case EncryptionAlgorithm.Aes192:
          return StringTable.Instance.Get(1550);
        case EncryptionAlgorithm.Aes256:
          return StringTable.Instance.Get(1576);
        default:
          return StringTable.Instance.Get(1602);
      }
    }
  }
}
