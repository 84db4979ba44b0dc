/*
 * Holds the two values the command line parser fills in: a reason string and an absolute URI. The
 * constructor seeds the reason from a lookup by number, so it keeps that value unless a reason
 * argument replaces it. The URI stays null until the parser accepts one.
 */
using NLog;
using System;
using System.Runtime.CompilerServices;
namespace Velbelor.Windows.Interface.CommandLine
{
    internal sealed class CommandLineArguments
    {
        private string m_reason;

        private Uri m_customUri;

        public string Reason
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_reason;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_reason = value;
            }
        }

        public Uri CustomUri
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_customUri;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_customUri = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommandLineArguments()
        {
            // The seeded value stays in Reason whenever the parsed arguments give no reason.
            this.m_reason = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(19944);
        }
    }
}
