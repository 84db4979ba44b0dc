using System;
using System.IO;
using System.Text;

namespace Foundation.NativeCrashReport.Report
{
    /// <summary>
    /// Reads the exception of a Windows minidump (MDMP) file: its code, flags and address, and the
    /// loaded module that holds the address, with its base and file version.
    /// </summary>
    internal sealed class WindowsMinidump : IDisposable
    {
        private const uint Signature = 0x504D444D; // "MDMP"
        private const uint ModuleListStream = 4;
        private const uint ExceptionStream = 6;
        private const int ModuleSize = 108;

        private readonly BinaryReader _reader;

        private WindowsMinidump(Stream stream)
        {
            _reader = new BinaryReader(stream, Encoding.Unicode);
        }

        public uint ExceptionCode { get; private set; }

        /// <summary>
        /// The exception flags (1 for a non-continuable exception).
        /// </summary>
        public long ExceptionType { get; private set; }

        public ulong ExceptionAddress { get; private set; }

        /// <summary>
        /// The file name of the module holding the exception address; empty when none does.
        /// </summary>
        public string ExceptionModule { get; private set; } = string.Empty;

        public ulong ExceptionModuleBase { get; private set; }

        public string ExceptionModuleVersion { get; private set; } = string.Empty;

        /// <exception cref="InvalidDataException">The file is no minidump or holds no exception.</exception>
        public static WindowsMinidump Open(string path)
        {
            var dump = new WindowsMinidump(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            try
            {
                dump.Read();
                return dump;
            }
            catch
            {
                dump.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private void Read()
        {
            if (_reader.ReadUInt32() != Signature)
                throw new InvalidDataException("The file is not a minidump.");

            _reader.ReadUInt32(); // version
            var streamCount = _reader.ReadUInt32();
            var directoryRva = _reader.ReadUInt32();

            uint exceptionRva = 0, modulesRva = 0;
            for (uint i = 0; i < streamCount; i++)
            {
                Seek(directoryRva + i * 12);
                var type = _reader.ReadUInt32();
                _reader.ReadUInt32(); // size
                var rva = _reader.ReadUInt32();
                if (type == ExceptionStream)
                    exceptionRva = rva;
                else if (type == ModuleListStream)
                    modulesRva = rva;
            }

            if (exceptionRva == 0)
                throw new InvalidDataException("The minidump holds no exception.");

            // MINIDUMP_EXCEPTION_STREAM: thread id and alignment, then the MINIDUMP_EXCEPTION.
            Seek(exceptionRva + 8);
            ExceptionCode = _reader.ReadUInt32();
            ExceptionType = _reader.ReadUInt32();
            _reader.ReadUInt64(); // nested record
            ExceptionAddress = _reader.ReadUInt64();

            if (modulesRva != 0)
                ReadExceptionModule(modulesRva);
        }

        private void ReadExceptionModule(uint modulesRva)
        {
            Seek(modulesRva);
            var count = _reader.ReadUInt32();
            for (uint i = 0; i < count; i++)
            {
                Seek(modulesRva + 4 + i * ModuleSize);
                var imageBase = _reader.ReadUInt64();
                var imageSize = _reader.ReadUInt32();
                if (ExceptionAddress < imageBase || ExceptionAddress >= imageBase + imageSize)
                    continue;

                _reader.ReadUInt32(); // checksum
                _reader.ReadUInt32(); // time stamp
                var nameRva = _reader.ReadUInt32();
                // VS_FIXEDFILEINFO: signature and structure version, then the file version.
                _reader.ReadUInt64();
                var versionMs = _reader.ReadUInt32();
                var versionLs = _reader.ReadUInt32();

                ExceptionModuleBase = imageBase;
                ExceptionModuleVersion = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}",
                    versionMs >> 16, versionMs & 0xFFFF, versionLs >> 16, versionLs & 0xFFFF);

                // MINIDUMP_STRING: the length in bytes, then UTF-16 text.
                Seek(nameRva);
                var length = _reader.ReadUInt32();
                var modulePath = Encoding.Unicode.GetString(_reader.ReadBytes((int)length));
                ExceptionModule = modulePath.Substring(modulePath.LastIndexOf('\\') + 1);
                return;
            }
        }

        private void Seek(long offset)
        {
            _reader.BaseStream.Seek(offset, SeekOrigin.Begin);
        }
    }
}
