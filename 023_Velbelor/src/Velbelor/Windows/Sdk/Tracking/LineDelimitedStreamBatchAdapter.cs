/*
 * Writes event records to the base adapter's output stream as the raw bytes of each record's What,
 * with a single line-feed byte between records and none before the first or after the last. For
 * three records of 4, 2 and 5 bytes the stream receives 4 + 1 + 2 + 1 + 5 = 13 bytes.
 */
namespace Velbelor.Windows.Sdk.Tracking
{
    internal sealed class LineDelimitedStreamBatchAdapter : Foundation.Common.Tracking.Distribution.Channel.BaseStreamBatchAdapter
    {
        private readonly byte[] _separator;
        /// <summary>
        /// Only whether it is zero matters: it decides if a separator precedes the next record.
        /// </summary>
        private int _recordCount;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LineDelimitedStreamBatchAdapter(
            System.IO.Stream e,
            bool o) : base(e, o)
        {
            KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
            _separator = new byte[] { 10 };
            _recordCount = 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override async System.Threading.Tasks.Task WriteRecord(
            Foundation.Common.Tracking.Distribution.Storage.EventRecord record)
        {
            PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<
                Foundation.Common.Tracking.Distribution.Storage.EventRecord>(
                record,
                OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6372));
            if (_recordCount > 0)
            {
                await OutputStream.WriteAsync(_separator, 0, _separator.Length).ConfigureAwait(false);
            }

            await OutputStream.WriteAsync(record.What, 0, record.What.Length).ConfigureAwait(false);
            // Incremented after both writes, so if the first record's write throws, the next
            // record still gets no leading separator.
            _recordCount = _recordCount + 1;
        }
    }
}
