/*
 * Shows Windows Forms message boxes with a preset icon and button set, so callers pass little more
 * than the text. The short helpers all funnel into the three-argument ShowMessage, which picks the
 * caption itself. The caption and keyword overloads let callers set the caption, and the keyword
 * overload also adds a Help button.
 */
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    class MessageBoxHelper
    {
        public static void Show(string text)
        {
            ShowMessage(text, MessageBoxIcon.None);
        }

        public static void ShowError(string text)
        {
            ShowMessage(text, MessageBoxIcon.Error);
        }

        public static void ShowInformation(string text)
        {
            ShowMessage(text, MessageBoxIcon.Information);
        }
        public static DialogResult ShowInformation(string text, MessageBoxButtons buttons)
        {
            return ShowMessage(text, MessageBoxIcon.Information, buttons);
        }

        static DialogResult ShowMessage(string text, MessageBoxIcon icon)
        {
            return ShowMessage(text, icon, MessageBoxButtons.OK);
        }

        public static DialogResult ShowQuestion(string text)
        {
            return ShowMessage(text, MessageBoxIcon.Question, MessageBoxButtons.YesNo);
        }

        public static DialogResult ShowMessage(string text, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            // The caption is the active form's title, or the "application.name" string when no
            // form of this application is active, for example before any window is shown.
            return MessageBox.Show(text, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], buttons, icon);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons, string keyword)
        {
            // Passing a help path and keyword makes the box show a Help button that opens the
            // fixed help location at that keyword; Button1 is the default and 0 means no extra
            // options.
            return MessageBox.Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0, "https://help.example/Enrollments/TriZetto_Migration", keyword);
        }
    }
}
