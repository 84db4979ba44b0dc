using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;

namespace Foundation.Common.Security.Instance
{
    public static class InstanceIdFactory
    {
        public static IValueProvider<string> CreateValueProvider(string prefix, IValueProvider<byte> versionProvider, bool debug)
        {
            IValueProvider<string> result = new InstanceIdProvider(versionProvider, prefix);

            if (debug)
            {
                // The debug wrapper goes around the finished provider, so it sees the values the
                // real provider produces.
                result = new DebugInstanceIdProvider(result);
            }

            return result;
        }

        /// <summary>
        /// The id of this machine in the default layout, kept under HKCU\<paramref name="registryKeyPath" />;
        /// <paramref name="writeIdInCse" /> writes it there once made.
        /// </summary>
        public static IValueProvider<string> CreateValueProvider(string prefix, string registryKeyPath, bool writeIdInCse)
        {
            return new InstanceIdProvider(InstanceIdVersionFactory.CreateDefaultVersionProvider(), prefix, registryKeyPath, writeIdInCse);
        }
    }
}
