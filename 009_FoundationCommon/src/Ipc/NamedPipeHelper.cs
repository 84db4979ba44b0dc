/*
 * Holds the fixed named-pipe header size: four ints, which is 16 bytes.
 */
namespace Foundation.Common.Ipc;

internal static class NamedPipeHelper
{
    public const int HeaderSize = sizeof(int) * 4;
}
