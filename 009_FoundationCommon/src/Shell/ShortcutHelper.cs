using System;
using System.Globalization;
using System.IO;
using System.Security;
using Foundation.Annotations;

namespace Foundation.Common.Shell
{
    /// <summary>
    /// Shortcuts helper.
    /// </summary>
    public static class ShortcutHelper
    {
        /// <summary>
        /// Get the shortcut to target.
        /// </summary>
        /// <param name="filePath"> File path. </param>
        /// <returns> Shortcut to target. </returns>
        public static string GetShortcutTarget(string filePath)
        {
            // Only null is rejected here; a path with no .lnk extension is refused next, before
            // any file access.
            Check.NotNull(filePath, nameof(filePath));

            // The extension check is case-insensitive, so ".LNK" and ".Lnk" pass as well.
            if (!string.Equals(Path.GetExtension(filePath), ".lnk", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Supplied file must be a .LNK file"));
            }

            try
            {
                using (Stream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader fileReader = new BinaryReader(fileStream))
                {
                    // The flags word starts at offset 0x14 of the header; bit 0 tells whether an
                    // item ID list follows the header.
                    fileStream.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    var flags = fileReader.ReadUInt32();		    // Read flags
                    if ((flags & 1) == 1)
                    {                   // Bit 1 set means we have to
                                        // skip the shell item ID list
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        // The two bytes at 0x4c hold the size of the item ID list; seeking that
                        // many bytes forward from just after them lands on the location info.
                        var offset = fileReader.ReadUInt16();    // Read the length of the Shell item ID list
                        fileStream.Seek(offset, SeekOrigin.Current); // Seek past it (to the file locatio    n info)
                    }
                    else
                    {
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                    }

                    // Offsets inside the location info are relative to this position, so it is
                    // kept before any further reads move the stream.
                    long fileInfoStartsAt = fileStream.Position; // Store the offset where the file info
                                                                 // structure begins
                    var totalStructLength = fileReader.ReadUInt32(); // read the length of the whole struct
                    // Skips 12 bytes after the 4-byte total length, so the next read is the field
                    // at offset 16 of the location info.
                    fileStream.Seek(0xc, SeekOrigin.Current); // seek to offset to base pathname
                    var fileOffset = fileReader.ReadUInt32(); // read offset to base pathname
                                                              // the offset is from the beginning of the file info struct (fileInfoStartsAt)
                    fileStream.Seek(fileInfoStartsAt + fileOffset, SeekOrigin.Begin); // Seek to beginning of
                                                                                      // base pathname (target)
                    long pathLength = totalStructLength + fileInfoStartsAt - fileStream.Position; // read
                                                                                                  // the base pathname.
                    if (pathLength > 0)
                    {
                        // Characters are read with the reader's default UTF-8 decoding, and
                        // trailing NUL padding is trimmed off.
                        var linkTarget = new string(fileReader.ReadChars((int)pathLength)).Trim('\0');
                        var variableLocation = linkTarget.IndexOf("%", StringComparison.Ordinal);
                        if (variableLocation > -1)
                        {
                            // The search for the closing percent sign starts two characters on, so
                            // a name of at least one character is assumed.
                            var environmentVariableEnd = linkTarget.IndexOf("%", variableLocation + 2, StringComparison.Ordinal) + 2;
                            // When no NUL follows, IndexOf returns -1 and the +1 makes the cut
                            // start at index 0, so lastPart becomes the whole string.
                            environmentVariableEnd = linkTarget.IndexOf('\0', environmentVariableEnd) + 1;
                            var firstPart = linkTarget.Substring(0, variableLocation);
                            var lastPart = linkTarget.Substring(environmentVariableEnd);
                            return firstPart + lastPart;
                        }

                        return linkTarget;
                    }
                }
            }
            catch (IOException ex)
            {
            }
            catch (SecurityException ex)
            {
            }
            catch (UnauthorizedAccessException ex)
            {
            }
            catch (ArgumentOutOfRangeException ex)
            {
            }

            // Reached when the read fails with one of the caught exceptions, or when the computed
            // path length is not positive.
            return string.Empty;
        }
    }
}
