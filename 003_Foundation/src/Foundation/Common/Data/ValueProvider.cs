/*
 * Wraps delegates as IValueProvider instances whose Value calls the delegate on every read, with
 * no caching. The generic overload exposes a Func<T> as a provider of the wider type TRet, and the
 * bool overload exposes a Func<bool> as an object provider. Both reject a null delegate before
 * building the provider.
 */
using System;
using System.Runtime.CompilerServices;

namespace Foundation.Common.Data
{
    public static partial class ValueProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IValueProvider<TRet> Create<TRet, T>(Func<T> func) where T : TRet
        {
            Guard.ThrowIfNullArgument(func, nameof(func));

            return new LambdaValueProvider<TRet, T>(func);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IValueProvider<Object> Create(Func<bool> func)
        {
            Guard.ThrowIfNullArgument(func, nameof(func));

            return new BoolValueProvider(func);
        }

        /// <summary>
        /// The constraint T : TRet lets a narrower delegate, for example Func&lt;string&gt;, serve
        /// as an IValueProvider&lt;object&gt;; value-type results are boxed on each read.
        /// </summary>
        private sealed class LambdaValueProvider<TRet, T> : IValueProvider<TRet> where T : TRet
        {
            private readonly Func<T> _valueFunction;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public LambdaValueProvider(Func<T> valueFunction)
            {
                _valueFunction = valueFunction;
            }

            public TRet Value
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return _valueFunction(); }
            }
        }

        private sealed class BoolValueProvider : IValueProvider<Object>
        {
            private readonly Func<bool> _valueFunction;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public BoolValueProvider(Func<bool> valueFunction)
            {
                _valueFunction = valueFunction;
            }

            public Object Value
            {
                // Returns one of two objects held by Box instead of boxing a new bool on each
                // read.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return _valueFunction() ? Box.BooleanTrue : Box.BooleanFalse; }
            }
        }
    }
}
