using System.Collections.Generic;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    /// <summary>
    /// The section keys, metadata and contents the generated location classes name. Their texts
    /// stand nowhere in the tree: every section is an empty JSON object, as the other embedded
    /// locations carry no content either.
    /// </summary>
    internal static class SectionKeyConstants
    {
        public const string ApiTemplates = "Template";
        public const string Snis = "Snis";
        public const string Patterns = "Patterns";
        public const string Routes = "Routes";
        public const string Ssl = "Ssl";
    }

    internal static class ServiceDiscoveryResourceConstants
    {
        private const string Empty = "{}";
        public const string Meta_ApiTemplates = Empty, Meta_Snis = Empty, Meta_Patterns = Empty, Meta_Routes = Empty, Meta_Ssl = Empty;
        public const string Data_ApiTemplates = Empty, Data_Snis = Empty, Data_Patterns = Empty, Data_Ssl = Empty;
        public const string Data_Routes = Empty, Data_Routes_2 = Empty, Data_Routes_4 = Empty, Data_Routes_5 = Empty, Data_Routes_6 = Empty, Data_Routes_7 = Empty, Data_Routes_8 = Empty, Data_Routes_9 = Empty;
    }

    internal static class EmbeddedStrings
    {
        private const string Empty = "{}";
        public const string TemplateKey = SectionKeyConstants.ApiTemplates, SnisKey = SectionKeyConstants.Snis, PatternsKey = SectionKeyConstants.Patterns, RoutesKey = SectionKeyConstants.Routes, SslKey = SectionKeyConstants.Ssl;
        public const string TemplateInfo = Empty, SnisInfo = Empty, PatternsInfo = Empty, RoutesInfo = Empty, SslInfo = Empty;
        public const string TemplateContent = Empty, SnisContent = Empty, PatternsContent = Empty, SslContent = Empty;
        public const string RoutesContentUsEwr = Empty, RoutesContentUsHou = Empty, RoutesContentUsInd = Empty, RoutesContentUsLas = Empty, RoutesContentUsLax = Empty, RoutesContentUsMci = Empty, RoutesContentUsMia = Empty;
    }

    internal static partial class ServiceDiscoveryResource
    {
        /// <summary>
        /// The fields CN's static constructor (ServiceDiscoveryResource.CN-EC.cs) fills; their
        /// declaring part stands nowhere.
        /// </summary>
        public static partial class CN
        {
            public static readonly RawSection Template, Snis, Patterns, Routes, Ssl;

            public static readonly RawSection[] Sections;

            public static readonly IDictionary<string, RawSection> SectionByKey;
        }
    }
}
