using System.Xml.Serialization;

namespace Foundation.NativeCrashReport.Report
{
    /// <summary>A file item.</summary>
    [XmlRoot(MC_FILE_ITEM)]
    public sealed class ReportFileItem
    {
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_FILE_ITEM = "FileItem";
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_NAME = "name";
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_DESCRIPTION = "description";

        /// <summary>
        /// Written as the name attribute of the FileItem element; a null name omits the attribute.
        /// </summary>
        string name;
        /// <summary>Name.</summary>
        [XmlAttribute(MC_NAME)]
        public string Name { get => name; set => name = value; }

        /// <summary>
        /// Written as the description attribute; a null description omits it from the XML.
        /// </summary>
        string description;
        /// <summary>Description.</summary>
        [XmlAttribute(MC_DESCRIPTION)]
        public string Description { get => description; set => description = value; }
    }
}
