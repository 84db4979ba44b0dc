/*
 * Maps a crash report XML document with a CrashRpt root onto one class, and reads or writes it
 * whole through XmlSerializer. Scalar values become child elements or root attributes. The two
 * collections are get-only lists that the serializer fills in place, so the constructor must
 * create them before any load.
 */
namespace Foundation.NativeCrashReport.Report {
    using System.Xml.Serialization;

    [XmlRoot("CrashRpt")]
    internal sealed class CrashReport {
        /// <summary>
        /// Deserializes the whole document from the stream's current position; a root other than
        /// CrashRpt makes XmlSerializer throw InvalidOperationException.
        /// </summary>
        public static CrashReport Load(System.IO.Stream stream) {
            Foundation.Annotations.Check.NotNull<System.IO.Stream>(stream, StringResources.Table.Get(1306));
            XmlSerializer o = new XmlSerializer(typeof(CrashReport));
            return (CrashReport)o.Deserialize(stream);
        }

        /// <summary>
        /// Writes this instance as a CrashRpt document at the stream's current position and leaves
        /// the stream open for the caller.
        /// </summary>
        public void Save(System.IO.Stream stream) {
            Foundation.Annotations.Check.NotNull<System.IO.Stream>(stream, StringResources.Table.Get(1306));
            XmlSerializer o = new XmlSerializer(typeof(CrashReport));
            o.Serialize(stream, this);
        }

        /// <summary>
        /// Version and Description are attributes on the root rather than child elements.
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        [XmlElement("CrashGUID")]
        public System.Guid CrashGuid { get; set; }

        [XmlElement("AppName")]
        public string AppName { get; set; }

        [XmlElement("AppVersion")]
        public string AppVersion { get; set; }

        [XmlElement("ImageName")]
        public string ImageName { get; set; }

        [XmlElement("OperatingSystem")]
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Kept as an int, so the element holds a number such as 1 or 0 rather than true or false.
        /// </summary>
        [XmlElement("OSIs64Bit")]
        public int OsIs64Bit { get; set; }

        [XmlElement("GeoLocation")]
        public string GeoLocation { get; set; }

        /// <summary>
        /// Written in the xs:dateTime text form that XmlSerializer uses for DateTime.
        /// </summary>
        [XmlElement("SystemTimeUTC")]
        public System.DateTime SystemTimeUtc { get; set; }

        [XmlElement("ExceptionAddress")]
        public string ExceptionAddress { get; set; }

        [XmlElement("ExceptionModule")]
        public string ExceptionModule { get; set; }

        [XmlElement("ExceptionModuleBase")]
        public string ExceptionModuleBase { get; set; }

        [XmlElement("ExceptionModuleVersion")]
        public string ExceptionModuleVersion { get; set; }

        [XmlElement("ExceptionType")]
        public int ExceptionType { get; set; }

        [XmlElement("ExceptionCode")]
        public uint ExceptionCode { get; set; }

        [XmlElement("GUIResourceCount")]
        public int GuiResourceCount { get; set; }

        [XmlElement("OpenHandleCount")]
        public int OpenHandleCount { get; set; }

        [XmlElement("MemoryUsageKbytes")]
        public int MemoryUsageKbytes { get; set; }

        private readonly System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportCustomProperty> customProps;

        /// <summary>
        /// With no setter, XmlSerializer fills this list by calling Add on the instance the getter
        /// returns, so the list must never be null.
        /// </summary>
        [XmlArray("CustomProps")]
        [XmlArrayItem("Prop")]
        public System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportCustomProperty> CustomProps {
            get { return customProps; }
        }

        private readonly System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportFileItem> fileList;

        [XmlArray("FileList")]
        [XmlArrayItem("FileItem")]
        public System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportFileItem> FileList {
            get { return fileList; }
        }

        [XmlAttribute("Description")]
        public string Description { get; set; }

        /// <summary>
        /// XmlSerializer calls this parameterless constructor on every Load too, so the guard and
        /// both lists are set up before any element is read.
        /// </summary>
        public CrashReport() {
            RuntimeGuard.Instance.Initialize();
            customProps = new System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportCustomProperty>();
            fileList = new System.Collections.Generic.List<Foundation.NativeCrashReport.Report.ReportFileItem>();
        }
    }
}
