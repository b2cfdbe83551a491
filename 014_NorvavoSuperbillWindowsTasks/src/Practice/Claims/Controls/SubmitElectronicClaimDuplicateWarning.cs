/*
 * Filters the given claims table down to the rows flagged as possible duplicates and shows them in
 * a read-only grid. Send All closes the dialog with Yes and Leave Out with No. The table itself is
 * not changed here; the caller reads DialogResult and decides what to do with the batch.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Lists the claims of an electronic batch that may have been sent before and asks whether to
    /// send them anyway (Yes) or leave them out of the batch (No).
    /// </summary>
    public class SubmitElectronicClaimDuplicateWarning : Form
    {
        private const string Message = "These claims may already have been submitted. Send them again with this batch, or leave them out and send the rest?";

        public SubmitElectronicClaimDuplicateWarning(DataTable claims)
        {
            Label message = new Label();
            message.Text = Message;
            message.Dock = DockStyle.Top;
            message.Height = 40;
            message.Padding = new Padding(8);

            DataView duplicates = new DataView(claims);
            // The DataView filters without changing the table; the table needs an
            // IsPossibleDuplicate column or setting the filter throws, and rows where it is null
            // are left out.
            duplicates.RowFilter = "IsPossibleDuplicate = true";
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The grid shows every column of the table, but only the filtered rows.
            grid.DataSource = duplicates;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button skip = new Button();
            skip.Text = "Leave Out";
            skip.DialogResult = DialogResult.No;
            Button send = new Button();
            send.Text = "Send All";
            send.DialogResult = DialogResult.Yes;
            // With right-to-left flow, the first-added Leave Out button lands at the right edge.
            buttons.Controls.Add(skip);
            buttons.Controls.Add(send);

            // The grid is added first so that the top message and bottom buttons dock first, and
            // the grid fills the space between them.
            Controls.Add(grid);
            Controls.Add(message);
            Controls.Add(buttons);
            // Escape answers No, the same as Leave Out; no AcceptButton is set.
            CancelButton = skip;
            Text = "Possible Duplicate Claims";
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(600, 300);
        }
    }
}
