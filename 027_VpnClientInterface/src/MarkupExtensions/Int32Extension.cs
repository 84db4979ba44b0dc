/*
 * A XAML markup extension that returns its constructor argument as a boxed int, so markup can
 * supply a typed Int32 instead of a string.
 */
using System;
using System.Windows.Markup;

namespace Vpn.Client.Interface.MarkupExtensions
{
    internal sealed class Int32Extension : MarkupExtension
    {
        public Int32Extension(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Value;
        }
    }
}
