namespace Velbelor.Client.Desktop.Properties {
    /// <summary>
    /// Strongly-typed settings class.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.7.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Gets the singleton instance for these settings.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
