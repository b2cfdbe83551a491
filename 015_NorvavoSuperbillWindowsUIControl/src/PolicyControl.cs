/*
 * Shows formatted policy text in a borderless, read-only, light yellow rich text box docked at the
 * top of the container, and sizes the box and the container to fit the text. Each SetText overload
 * clears the box, writes its runs with their fonts through SelectedText, then calls
 * ResizeRichtextbox once. The settingSize flag is shared by the SetText overloads, the
 * ContentsResized handler and ResizeRichtextbox so that size changes raised while text or size is
 * being changed do not re-enter the resize.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class PolicyControl : NorvavoContainer
    {
        private readonly RichTextBox richTextBox1 = new RichTextBox();

        public PolicyControl()
        {
            InitRichTextbox();
            AutoSize = false;
        }


        private void InitRichTextbox()
        {
            richTextBox1.ScrollBars = RichTextBoxScrollBars.None;
            Controls.Add(richTextBox1);
            richTextBox1.BackColor = Color.LightYellow;
            richTextBox1.BorderStyle = BorderStyle.None;
            richTextBox1.Dock = DockStyle.Top;
            richTextBox1.Location = new Point(10, 10);
            richTextBox1.Margin = new Padding(0);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.Size = new Size(335, 93);
            richTextBox1.TabIndex = 0;
            richTextBox1.Text = "";
            richTextBox1.ContentsResized += richTextBox1_ContentsResized;
        }

        /// <summary>
        /// Writes text in bold, then, if bullets is not null, a blank line and each bullet as a
        /// bulleted regular line; the last bullet gets no trailing newline so no empty bullet
        /// follows it.
        /// </summary>
        public void SetText(string text, string[] bullets)
        {
            settingSize = true;
            richTextBox1.Font = new Font("Arial", 10, FontStyle.Regular);
            richTextBox1.Clear();
            richTextBox1.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
            richTextBox1.SelectedText = text;

            if (bullets != null)
            {
                richTextBox1.SelectedText += "\n\n";
                richTextBox1.SelectionBullet = true;
                richTextBox1.BulletIndent = 20;

                for (var i = 0; i < bullets.Length; i++)
                {
                    var bullet = bullets[i];
                    richTextBox1.SelectionFont = new Font("Arial", 10, FontStyle.Regular);
                    richTextBox1.SelectedText = bullet + (i < bullets.Length - 1 ? "\n" : "");
                }
            }

            settingSize = false;
            ResizeRichtextbox();
        }

        public void SetText(string definition)
        {
            settingSize = true;
            richTextBox1.Font = new Font("Arial", 10, FontStyle.Regular);
            richTextBox1.Clear();
            // Pieces alternate regular and bold, starting with regular: "Use |this| now" gives
            // "Use " regular, "this" bold and " now" regular.
            var sentences = definition.Split('|');
            var bold = false;

            foreach (var sentence in sentences)
            {
                richTextBox1.SelectionFont = new Font("Arial", 10, bold ? FontStyle.Bold : FontStyle.Regular);
                richTextBox1.SelectedText = sentence;
                bold = !bold;
            }

            settingSize = false;
            ResizeRichtextbox();
        }

        /// <summary>
        /// Like the two-argument bullet overload, but every bullet ends with a newline so the
        /// sub-bullets start on their own line; sub-bullets are italic, not bulleted, and written
        /// as "o", a tab and the text under a 25-pixel indent with a 23-pixel hanging indent.
        /// </summary>
        public void SetText(string header, string[] bullets, string[] subbullets)
        {
            settingSize = true;
            richTextBox1.Font = new Font("Arial", 10, FontStyle.Regular);
            richTextBox1.Clear();
            richTextBox1.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
            richTextBox1.SelectedText = header;

            if (bullets != null)
            {
                richTextBox1.SelectedText += "\n\n";
                richTextBox1.SelectionBullet = true;
                richTextBox1.BulletIndent = 20;

                for (var i = 0; i < bullets.Length; i++)
                {
                    var bullet = bullets[i];
                    richTextBox1.SelectionFont = new Font("Arial", 10, FontStyle.Regular);
                    richTextBox1.SelectedText = bullet + "\n";
                }
            }

            if (subbullets != null)
            {
                richTextBox1.SelectionBullet = false;
                richTextBox1.SelectionIndent = 25;
                richTextBox1.SelectionHangingIndent = 23;

                for (var i = 0; i < subbullets.Length; i++)
                {
                    var subBullet = subbullets[i];
                    richTextBox1.SelectionFont = new Font("Arial", 10, FontStyle.Italic);
                    richTextBox1.SelectedText = "o\t" + subBullet + (i < subbullets.Length - 1 ? "\n" : "");
                }
            }

            settingSize = false;
            ResizeRichtextbox();
        }

        /// <summary>
        /// True while text is being written or the size is being set; ResizeRichtextbox does
        /// nothing while it is set.
        /// </summary>
        private bool settingSize = false;

        private void richTextBox1_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            ResizeRichtextbox();
        }

        private void ResizeRichtextbox()
        {
            if (!settingSize)
            {
                richTextBox1.BorderStyle = BorderStyle.None;
                settingSize = true;
                // Height is the Y position of the last character plus one and a half lines of the
                // container's font: with Font.Height 13 that adds 19, as 19.5 is truncated. The
                // container then gets 20 pixels more than the box.
                richTextBox1.Height = (int)(1.5*Font.Height) + richTextBox1.GetPositionFromCharIndex(richTextBox1.TextLength - 1).Y;
                richTextBox1.Width = Width - Padding.Left - Padding.Right;
                Height = richTextBox1.Height + 20;
                settingSize = false;
            }
        }
    }
}
