using System.Xml.Serialization;
using Foundation.Annotations;

namespace Foundation.NativeCrashReport.Report
{
    /// <summary>A custom key-value pair.</summary>
    [XmlRoot(MC_PROP)]
    public sealed class ReportCustomProperty
    {
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_PROP = "Prop";
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_NAME = "name";
        /// <summary>Mnemonic constant for the ApplicationCrashReport file.</summary>
        const string MC_VALUE = "value";

        /// <summary>
        /// Written as the name attribute of the Prop element; a null name omits the attribute when
        /// serialised.
        /// </summary>
        string name;
        /// <summary>Name.</summary>
        [XmlAttribute(MC_NAME)]
        public string Name { get => name; set => name = value; }

        /// <summary>
        /// Written as the value attribute; the parameter named value is shadowed, hence this.value
        /// in the setter.
        /// </summary>
        string value;
        /// <summary>Value.</summary>
        [XmlAttribute(MC_VALUE)]
        public string Value { get => value; set => this.value = value; }
    }
}
