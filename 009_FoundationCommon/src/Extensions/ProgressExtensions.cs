/*
 * Builds IProgress adapters around an existing progress target. Transform converts each reported
 * value before passing it on. Filter passes a value on only when a predicate comparing it with the
 * last forwarded value agrees.
 */
using Foundation.Annotations;
using System;

namespace Foundation.Common.Extensions
{
    public static class ProgressExtensions
    {
        public static IProgress<TIn> Transform<TIn, TOut>(this IProgress<TOut> progress, Func<TIn, TOut> progressValueConvertor)
        {
            return new ProgressTransformer<TIn, TOut>(progress, progressValueConvertor);
        }

        public static IProgress<T> Filter<T>(this IProgress<T> progress, Func<T, T, bool> progressFilter)
        {
            return new ProgressFiltrator<T>(progress, progressFilter);
        }

        private sealed class ProgressTransformer<IN, OUT> : IProgress<IN>
        {
            private readonly IProgress<OUT> Progress;
            private readonly Func<IN, OUT> ValueConvertor;

            public ProgressTransformer(IProgress<OUT> progress, Func<IN, OUT> transformation)
            {
                Check.NotNull(progress, nameof(progress));
                Check.NotNull(transformation, nameof(transformation));

                Progress = progress;
                ValueConvertor = transformation;
            }

            /// <summary>
            /// The conversion runs on every report, so each incoming value reaches the target
            /// exactly once.
            /// </summary>
            public void Report(IN value)
            {
                Progress.Report(ValueConvertor(value));
            }
        }

        private sealed class ProgressFiltrator<T> : IProgress<T>
        {
            private readonly IProgress<T> Progress;
            private readonly Func<T, T, bool> Filter;

            private T PreviousValue;

            public ProgressFiltrator(IProgress<T> progress, Func<T, T, bool> filter)
            {
                Check.NotNull(progress, nameof(progress));
                Check.NotNull(filter, nameof(filter));

                Progress = progress;
                Filter = filter;
                PreviousValue = default;
            }

            /// <summary>
            /// A reference-type first report only sets the baseline and is not forwarded. A
            /// value-type T is never null, so its first report is compared with default instead.
            /// With double and DecimalDouble, 0.05 is dropped because 0.05 - 0 is below 0.1, while
            /// 0.12 is forwarded.
            /// </summary>
            public void Report(T value)
            {
                if(PreviousValue is null)
                {
                    PreviousValue = value;
                }
                else
                {
                    if(Filter(value, PreviousValue))
                    {
                        Progress.Report(value);
                        // Only forwarded values become the new baseline. Rejected values leave it
                        // unchanged, so small steps add up until one passes the filter.
                        PreviousValue = value;
                    }
                }
            }
        }
    }
}
