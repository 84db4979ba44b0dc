/*
 * Wraps a System.Diagnostics.FileVersionInfo behind the IFileVersionInfo interface so callers can
 * depend on the interface instead of the framework class. Every property and ToString read
 * straight through to the wrapped object on each call, with no caching, conversion or defaulting.
 * The wrapped instance is fixed at construction and cannot be replaced, so one wrapper always
 * reports the same file.
 */
using Foundation.Annotations;

namespace Foundation.Common.Process
{
    public sealed class FileVersionInfoInstance : IFileVersionInfo
    {
        /// <summary>
        /// Single source for every member below; readonly, so the wrapper never points at a
        /// different file after construction.
        /// </summary>
        private readonly System.Diagnostics.FileVersionInfo _fileVersionInfo;

        public FileVersionInfoInstance(System.Diagnostics.FileVersionInfo fileVersionInfo)
        {
            // Guarded before assignment so the forwarding members can dereference the field
            // without their own null tests.
            Check.NotNull(fileVersionInfo, nameof(fileVersionInfo));
            _fileVersionInfo = fileVersionInfo;
        }

        public string Comments => _fileVersionInfo.Comments;

        public string CompanyName => _fileVersionInfo.CompanyName;

        public int FileBuildPart => _fileVersionInfo.FileBuildPart;

        public string FileDescription => _fileVersionInfo.FileDescription;

        public int FileMajorPart => _fileVersionInfo.FileMajorPart;

        public int FileMinorPart => _fileVersionInfo.FileMinorPart;

        public string FileName => _fileVersionInfo.FileName;

        public int FilePrivatePart => _fileVersionInfo.FilePrivatePart;

        public string FileVersion => _fileVersionInfo.FileVersion;

        public string InternalName => _fileVersionInfo.InternalName;

        public bool IsDebug => _fileVersionInfo.IsDebug;

        public bool IsPatched => _fileVersionInfo.IsPatched;

        public bool IsPrivateBuild => _fileVersionInfo.IsPrivateBuild;

        public bool IsPreRelease => _fileVersionInfo.IsPreRelease;

        public bool IsSpecialBuild => _fileVersionInfo.IsSpecialBuild;

        public string Language => _fileVersionInfo.Language;

        public string LegalCopyright => _fileVersionInfo.LegalCopyright;

        public string LegalTrademarks => _fileVersionInfo.LegalTrademarks;

        public string OriginalFilename => _fileVersionInfo.OriginalFilename;

        public string PrivateBuild => _fileVersionInfo.PrivateBuild;

        public int ProductBuildPart => _fileVersionInfo.ProductBuildPart;

        public int ProductMajorPart => _fileVersionInfo.ProductMajorPart;

        public int ProductMinorPart => _fileVersionInfo.ProductMinorPart;

        public string ProductName => _fileVersionInfo.ProductName;

        public int ProductPrivatePart => _fileVersionInfo.ProductPrivatePart;

        public string ProductVersion => _fileVersionInfo.ProductVersion;

        public string SpecialBuild => _fileVersionInfo.SpecialBuild;

        /// <summary>
        /// Also forwarded, so the text matches what the framework object itself would print.
        /// </summary>
        public override string ToString() => _fileVersionInfo.ToString();
    }
}
