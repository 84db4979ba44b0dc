namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// Where the external processes (the engine and its tools) of the product live.
    /// </summary>
    public interface IExtProcConfiguration
    {
        string Tools32Directory { get; }

        string Tools64Directory { get; }

        string GetOrCreateIsolatedStorageDirectory(string key);
    }
}
