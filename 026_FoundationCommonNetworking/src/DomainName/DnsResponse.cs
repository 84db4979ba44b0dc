/*
 * Bundles a list of question strings with a list of answers, storing the caller's lists by
 * reference rather than copying them; the shared Empty instance is built once in the static
 * constructor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Common.Networking.DomainName {
    public sealed class DnsResponse {
        public static readonly DnsResponse Empty;

        private readonly IReadOnlyList<string> m_Questions;
        private readonly IReadOnlyList<DnsAnswer> m_Answers;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DnsResponse(IReadOnlyList<string> questions, IReadOnlyList<DnsAnswer> answers) {
            Check.NotNull(questions, nameof(questions));
            Check.NotNull(answers, nameof(answers));

            m_Answers = answers;
            m_Questions = questions;
        }

        public IReadOnlyList<string> Questions {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => m_Questions;
        }

        public IReadOnlyList<DnsAnswer> Answers {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => m_Answers;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DnsResponse() {
            // Zero-length arrays pass the constructor's null checks, so Empty reports a count of
            // zero for both lists instead of null.
            Empty = new DnsResponse(new string[0], new DnsAnswer[0]);
        }
    }
}
