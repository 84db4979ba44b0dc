/*
 * Declares operations to download a configuration file, read its text, extract a Crf string, and
 * parse it.
 */
namespace Velbelor.Windows.Logic.Configuration
{
    public interface IConfigurationManager
    {
        void DownloadConfigFile();
        
        string GetConfigContent();
        
        string GetCrfFromConfigFile();
        
        Configuration ParseConfiguration();
    }
}
