/*
 * Holds one survey answer as a title and a value. The internal constructor means code outside this
 * assembly cannot create one. CrfActionSurvey.Parse fills both properties through an object
 * initializer.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionSurveyAnswer
    {
        private string _title;

        private string _value;

        /// <summary>
        /// The constructor sets nothing, so Title and Value stay null until they are assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal CrfActionSurveyAnswer()
        {
        }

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

        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._value = value;
            }
        }
    }
}
