/*
 * Cipher choices; the numbering is not in key-size order, since Aes192 is 2.
 */
namespace Velbelor.Windows.Logic.VPN
{
    public enum EncryptionAlgorithm
    {
        Aes128 = 0,
        Aes256 = 1,
        Aes192 = 2,
        Bf = 3
    }
}
