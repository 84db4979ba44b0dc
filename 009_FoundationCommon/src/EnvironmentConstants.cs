/*
 * Shared string constants naming the x64 and x86 processor architectures.
 */
namespace Foundation.Common
{
    public static class EnvironmentConstants
    {
        public const string X64 = "x64";
        public const string X86 = "x86";
    }
}
