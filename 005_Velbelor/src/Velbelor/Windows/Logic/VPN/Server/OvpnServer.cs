/*
 * Adds OpenVPN credentials, a cipher choice and a transport flag to the common Server fields.
 * Concrete servers use either the full constructor, which chains to Server's, or the parameterless
 * one followed by Initialize, which first runs Server.Initialize and then reads the credential and
 * cipher entries from the same JSON object. UseUdp and VpnLib come only from SetConstAttributes.
 * The two static helpers convert between cipher names and EncryptionAlgorithm.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN.Server
{
    public abstract class OvpnServer : Server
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected OvpnServer(string id, bool isPremium, int port, string address, string userName, string password, EncryptionAlgorithm encryptionAlgorithm) : base(id, isPremium, port, address)
        {
            UserName = userName;
            Password = password;
            CipherMethod = encryptionAlgorithm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetConstAttributes(bool useUdp, VpnLib vpnLib)
        {
            UseUdp = useUdp;
            VpnLib = vpnLib;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Initialize(OvpnServer ovpnServer, JObject ovpnJObject)
        {
            Server.Initialize(ovpnServer, ovpnJObject);
            ovpnServer.UserName = ovpnJObject.GetValue(StringDecoder.Decode(27572)).ToObject<string>();
            ovpnServer.Password = ovpnJObject.GetValue(StringDecoder.Decode(17776)).ToObject<string>();
            // The cipher text is mapped to the enum here. A missing key throws, while an
            // unrecognised name falls back to Bf.
            ovpnServer.CipherMethod = GetEncryptionAlgorithmType(ovpnJObject.GetValue(StringDecoder.Decode(27592)).ToObject<string>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EncryptionAlgorithm GetEncryptionAlgorithmType(string cipherName)
        {
            // Because the name is lowercased first, a null name throws, and only decoded values
            // that are themselves lowercase can ever match.
            string lower = cipherName.ToLower();
            if (lower == StringDecoder.Decode(27636))
            {
                return EncryptionAlgorithm.Aes128;
            }
            else if (lower == StringDecoder.Decode(27652))
            {
                return EncryptionAlgorithm.Aes192;
            }
            else if (lower == StringDecoder.Decode(27668))
            {
                return EncryptionAlgorithm.Aes256;
            }

            // Any name that matches none of the three comparisons yields Bf rather than an error.
            return EncryptionAlgorithm.Bf;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEncryptionAlgorithmString(EncryptionAlgorithm cipherMethod)
        {
            switch (cipherMethod)
            {
                case EncryptionAlgorithm.Aes128:
                    return StringDecoder.Decode(27684);

                case EncryptionAlgorithm.Aes192:
                    return StringDecoder.Decode(27710);

                case EncryptionAlgorithm.Aes256:
                    return StringDecoder.Decode(27736);

                default:
                    // Bf and any other value outside the three AES cases share this result.
                    return StringDecoder.Decode(27762);
            }
        }
    }
}
