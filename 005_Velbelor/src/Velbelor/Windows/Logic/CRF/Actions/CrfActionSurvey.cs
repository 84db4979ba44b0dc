/*
 * Builds a survey action from a JSON object. Parse reads labelName, question and the answers array
 * through dynamic access on a JObject. It turns each answer entry into a CrfActionSurveyAnswer and
 * passes the list to the private constructor, so Parse is the only way to create one. The buttons
 * never come from the JSON: the constructor always assigns CrfActionButtonTypes.Submit. Name is
 * fixed to CrfActionNames.SurveyWithMandatoryAnswer, whatever the input holds.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionSurvey : ICrfAction
    {
        private string _question;

        private string _labelName;

        private ICollection<CrfActionSurveyAnswer> _answers;

        private ICollection<CrfActionButton> _buttons;

        public string Name => CrfActionNames.SurveyWithMandatoryAnswer;

        public string Question
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._question;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._question = value;
            }
        }
        public string LabelName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._labelName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._labelName = value;
            }
        }

        public ICollection<CrfActionSurveyAnswer> Answers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._answers;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._answers = value;
            }
        }

        public ICollection<CrfActionButton> Buttons
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._buttons;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._buttons = value;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CrfActionSurvey(string question, string labelName, ICollection<CrfActionSurveyAnswer> answers)
        {
            this.Question = question;
            this.LabelName = labelName;
            this.Answers = answers;
            // Buttons shares the collection instance held by CrfActionButtonTypes.Submit rather
            // than building its own list.
            this.Buttons = CrfActionButtonTypes.Submit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CrfActionSurvey Parse(string json)
        {
            // JObject.Parse throws if the text is not valid JSON or its root is not an object;
            // every later field read goes through the dynamic binder on that object.
            dynamic dynamic = JObject.Parse(json);
            string labelName = dynamic.labelName;
            string question = dynamic.question;
            List<CrfActionSurveyAnswer> list = new List<CrfActionSurveyAnswer>();
            // Answers keep the order they have in the array; for example,
            // [{"title":"Yes","value":"1"},{"title":"No","value":"0"}] yields two answers, Yes/1
            // first and No/0 second.
            foreach (dynamic item in dynamic.answers)
            {
                // Only title and value are read from each entry; any other keys in an answer
                // object are ignored.
                CrfActionSurveyAnswer item2 = new CrfActionSurveyAnswer
                {
                    Title = item.title,
                    Value = item.value
                };
                list.Add(item2);
            }
            return new CrfActionSurvey(question, labelName, list);
        }
    }
}
