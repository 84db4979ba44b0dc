using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Foundation.Common.Interop;
using Foundation.Annotations;

namespace Foundation.Common;

/// <summary>
/// Security note: This will only return data from the Unicode text slot in the clipboard; it can't return data in any other way
/// with this small amount of code. Sadly, you can't use this to dig into the clipboard to look for passwords copied to the clipboard
/// by other processes (which are rendered in other formats)
/// </summary>
[PublicAPI]
public static class SystemClipboard
{
    /// <summary>
    /// Returns false on every failure path; the out string is always a fresh instance, possibly
    /// part-filled.
    /// </summary>
    public static bool TryGetTextAsSecureString(out SecureString secureString)
    {
        secureString = new SecureString();
        if (!UnsafeNativeMethods.OpenClipboard(IntPtr.Zero))
        {
            // Couldn't open the clipboard - someone else might be using it?
            return false;
        }

        // Closes the clipboard on every exit after a successful open, including early returns.
        using var _ = Disposable.Create(() => UnsafeNativeMethods.CloseClipboard());
        IntPtr clipboardData = UnsafeNativeMethods.GetClipboardData((uint)UnsafeNativeMethods.GetClipboardFormat.CF_UNICODETEXT);
        if (clipboardData == IntPtr.Zero)
        {
            return false;
        }

        // The handle must be locked to get a readable pointer; a zero pointer means the lock
        // failed.
        IntPtr pointer = UnsafeNativeMethods.GlobalLock(clipboardData);
        if (pointer == IntPtr.Zero)
        {
            return false;
        }

        // Unlocks the handle on exit; declared after the close so it is disposed first, before the
        // clipboard is closed.
        using var disposablePointer = Disposable.Create(p => UnsafeNativeMethods.GlobalUnlock(p), clipboardData);
        int byteCount;
        byte[] managedArray;
        // The global block size can exceed the text length, so the decoded chars may include
        // trailing nulls.
        byteCount = UnsafeNativeMethods.GlobalSize(clipboardData);
        managedArray = new byte[byteCount];
        Marshal.Copy(pointer, managedArray, 0, byteCount);

        try
        {
            var clipboardText = Encoding.Unicode.GetChars(managedArray);
            try
            {
                foreach (var character in clipboardText)
                {
                    if (character == '\0')
                    {
                        break;
                    }

                    secureString.AppendChar(character);
                }

                return true;
            }
            catch (CryptographicException)
            {
                // At about 32768 byte clipboards (16384 chars), the SecureString.AppendChar above started to throw Internal Security Library: 0x80090316: Insufficient memory
                // Not sure why (likely an undocumented internal limit), so we report failure:
                return false;
            }
            finally
            {
                // Wipes the decoded plain text whether or not copying succeeded.
                Array.Clear(clipboardText, 0, clipboardText.Length);
            }
            
        }
        catch (DecoderFallbackException)
        {
            // The data in the clipboard is text, but not encoded in UTF16? Or otherwise broken?
            return false;
        }
        finally
        {
            // Wipes the raw bytes on every path, after the char buffer has been cleared.
            Array.Clear(managedArray, 0, managedArray.Length);
        }
    }
}
