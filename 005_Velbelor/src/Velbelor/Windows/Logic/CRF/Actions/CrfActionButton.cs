/*
 * Holds the title and label value of one action button, with no checks, so null or empty strings
 * are kept exactly as passed.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionButton
    {
        private string _title;

        private string _labelValue;

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._title;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._title = value;
            }
        }

        public string LabelValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._labelValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._labelValue = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrfActionButton(string title, string labelValue)
        {
            // Both arguments go through the property setters, which store them as given; the
            // properties stay writable after construction.
            this.Title = title;
            this.LabelValue = labelValue;
        }
    }
}
