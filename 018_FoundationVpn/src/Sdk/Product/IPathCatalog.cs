namespace Foundation.Sdk
{
    /// <summary>
    /// The folders the product keeps its files in.
    /// </summary>
    public interface IPathCatalog
    {
        string ApplicationCommonDataPath { get; }

        string ApplicationLocalDataPath { get; }

        string WriteRootCommonDataPath { get; }

        string ApplicationInstallationPath { get; }
    }
}
