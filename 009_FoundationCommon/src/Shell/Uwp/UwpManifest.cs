using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using Foundation.Annotations;
using NotNullAttribute = Foundation.Annotations.NotNullAttribute;
using Foundation.Common.Extensions;

namespace Foundation.Common.Shell.Uwp
{
    /// <summary>
    /// Uwp manifest.
    /// </summary>
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public sealed class UwpManifest
    {
        #region Fields

        /// <summary>
        /// Entry point attributes.
        /// </summary>
        private List<string> EntryPointAttributes = new() { "Windows.FullTrustApplication", "Windows.PartialTrustApplication" };

        /// <summary>
        /// Application name.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private readonly string APPLICATION_NAME;

        /// <summary>
        /// Application logo.
        /// </summary>
        private readonly string APPLICATION_LOGO;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UwpManifest" /> class.
        /// </summary>
        /// <param name="location"> Location. </param>
        public UwpManifest([NotNull] string location)
        {
            Check.NotNull(location, nameof(location));

            string manifestPath = Path.Combine(location, "AppxManifest.xml");

            // With no manifest file, the name, logo and executable path stay null and
            // HasInternetCapability stays false, yet the object is still built.
            if (!File.Exists(manifestPath))
            {
                return;
            }

            using StreamReader reader = new StreamReader(manifestPath);
            using XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null });
            XmlDocument document = new() { XmlResolver = null };
            document.Load(xmlReader);

            // Indexing [0] throws when the Logo or DisplayName element is missing; the caller
            // catches this.
            APPLICATION_LOGO = document.GetElementsByTagName("Logo")[0].InnerText;
            APPLICATION_NAME = document.GetElementsByTagName("DisplayName")[0].InnerText;

            // Only the first Application element that has an EntryPoint attribute is used.
            XmlElement executableElement = document.GetElementsByTagName("Application").OfType<XmlElement>()
                .FirstOrDefault(e => e.HasAttribute("EntryPoint"));

            // If this manifest has a full or partial trust entry point, we're done
            if (ParseManifestEntryPoint(executableElement))
            {
                // A full or partial trust entry point is treated as having internet access without
                // checking capabilities.
                return;
            }

            // The capability name is matched without regard to case.
            HasInternetCapability = document.GetElementsByTagName("Capability").OfType<XmlElement>()
                .Any(e => string.Equals(e.GetAttribute("Name"), "internetClient", StringComparison.OrdinalIgnoreCase));

            if (executableElement != null && executableElement.GetAttribute("EntryPoint") == "Windows.FullTrustApplication")
            {
                ExecutableRelativePath = executableElement.GetAttribute("Executable");
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => APPLICATION_NAME;

        /// <summary>
        /// Get the logo.
        /// </summary>
        public string Logo => APPLICATION_LOGO;

        /// <summary>
        /// Gets a value indicating whether the manifest has internet capability.
        /// </summary>
        public bool HasInternetCapability { get; private set; }

        /// <summary>
        /// Gets the executable path.
        /// </summary>
        public string ExecutableRelativePath { get; private set; }

        /// <summary>
        /// Parse a manifest entry point.
        /// </summary>
        /// <param name="element"> Element to parse from. </param>
        /// <returns> True if successfully parsed; else, false. </returns>
        private bool ParseManifestEntryPoint(XmlElement? element)
        {
            // The attribute match is exact and case-sensitive against the two listed entry points.
            if (element == null || !EntryPointAttributes.Contains(element.GetAttribute("EntryPoint")))
            {
                return false;
            }

            HasInternetCapability = true;
            ExecutableRelativePath = element.GetAttribute("Executable");
            return true;
        }
    }
}
