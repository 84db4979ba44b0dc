/*
 * When the text box becomes visible, focuses it and puts the caret after the last character, so a
 * text of "abc" gets index 3.
 */
using System.Windows.Controls;

namespace Velbelor.Windows.Interface.Behavior
{
    public class TextBoxVisibilityAutoFocusBehavior : BehaviorBase<TextBox>
    {
        protected override void OnIsVisibleChanged()
        {
            if (AssociatedObject.IsVisible)
            {
                AssociatedObject.Focus();
                AssociatedObject.CaretIndex = AssociatedObject.Text.Length;
            }
        }
    }
}
