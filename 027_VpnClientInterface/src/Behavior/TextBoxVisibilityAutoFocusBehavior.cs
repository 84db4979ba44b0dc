/*
 * When the text box becomes visible, this focuses it and puts the caret after the last character,
 * for example index 3 for "abc".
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
