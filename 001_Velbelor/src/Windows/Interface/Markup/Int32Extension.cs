/*
 * Markup extension that gives XAML the integer passed to its constructor, so an attribute receives
 * an Int32 rather than a string.
 */
using System;
using System.Windows.Markup;

namespace Velbelor.Windows.Interface.Markup
{
    internal sealed class Int32Extension : MarkupExtension
    {
        private readonly int value;

        public Int32Extension(int value)
        {
            this.value = value;
        }

        public int Value => value;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Value;
        }
    }
}
