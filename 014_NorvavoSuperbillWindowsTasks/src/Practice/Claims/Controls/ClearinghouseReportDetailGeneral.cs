/*
 * Shows a clearinghouse report's file name, received date and comments in a two-column table,
 * along with the file itself. The file can appear in an HTML viewer or in a monospaced plain-text
 * box, and both fill the same space. All parts are public fields for other code to fill.
 */
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Header fields of a clearinghouse report (file name, received date, comments) above its
    /// contents, shown either as rendered HTML or, in plainFileContents, as plain text.
    /// </summary>
    public class ClearinghouseReportDetailGeneral : UserControl
    {
        public TextBox FileName = new TextBox();
        public TextBox ReceivedDate = new TextBox { Width = 150 };
        public TextBox textComments = new TextBox { Multiline = true, Height = 45 };
        public IHtmlControl htmlFileContents;
        /// <summary>
        /// The same object as htmlFileContents, typed as a Control so it can be docked and added to
        /// Controls.
        /// </summary>
        public Control htmlFileContentsControl;
        public TextBox plainFileContents = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new System.Drawing.Font("Courier New", 9F) };

        public ClearinghouseReportDetailGeneral()
        {
            var html = new GenericHtmlControl { Dock = DockStyle.Fill };
            htmlFileContents = html;
            htmlFileContentsControl = html;

            var table = new FieldTable(2);
            table.Add("File:", FileName);
            table.Add("Received:", ReceivedDate);
            table.AddWide(new Label { Text = "Comments:", AutoSize = true });
            table.AddWide(textComments);

            // The two fill-docked views overlap; the text box, added after the viewer, sits behind
            // it unless visibility or z-order changes.
            Controls.Add(htmlFileContentsControl);
            Controls.Add(plainFileContents);
            Controls.Add(table);
        }
    }
}
