/*
 * Lays out the detail pane for a scanned document. A scrolling column of captioned fields sits on
 * the left, split by a "Page" note into document fields above and current-page fields below, and
 * ImagePanel fills the rest. The dates, page number and type are labels, so they show values but
 * take no input. Filling every field and drawing into ImagePanel is left to other code.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// A scanned document's details beside the image of its current page: name, label, status,
    /// notes and dates, and the page's number, type, status and notes.
    /// </summary>
    public class DocumentScanDetailGeneral : UserControl
    {
        public readonly Label NameLabel = new Label();
        public readonly TextBox NameText = new TextBox();
        public readonly ComboBox DocumentLabelType = NewList();
        public readonly ComboBox DocumentStatus = NewList();
        public readonly TextBox NotesText = new TextBox();
        public readonly Label CreatedDate = new Label();
        public readonly Label LastModified = new Label();
        public readonly Label PageNumber = new Label();
        public readonly Label Type = new Label();
        public readonly ComboBox PageStatusTypeComboBox = NewList();
        public readonly TextBox PageNotesTextBox = new TextBox();
        public readonly Panel ImagePanel = new Panel();

        public DocumentScanDetailGeneral()
        {
            NotesText.Multiline = true;
            NotesText.Height = 50;
            PageNotesTextBox.Multiline = true;
            PageNotesTextBox.Height = 50;

            // The fields panel takes its width from the rows and its height from docking, so
            // AutoScroll lets the column scroll when the pane is shorter than the rows.
            Panel fields = new Panel();
            fields.Dock = DockStyle.Left;
            LabeledRows rows = new LabeledRows(fields);
            rows.AddWide(NameLabel);
            rows.Add("Name:", NameText);
            rows.Add("Label:", DocumentLabelType);
            rows.Add("Status:", DocumentStatus);
            rows.Add("Notes:", NotesText);
            rows.Add("Created:", CreatedDate);
            rows.Add("Last modified:", LastModified);
            rows.AddNote("Page");
            rows.Add("Page:", PageNumber);
            rows.Add("Type:", Type);
            rows.Add("Page status:", PageStatusTypeComboBox);
            rows.Add("Page notes:", PageNotesTextBox);
            fields.Width = rows.Width;
            fields.AutoScroll = true;

            ImagePanel.Dock = DockStyle.Fill;
            ImagePanel.BorderStyle = BorderStyle.FixedSingle;
            // ImagePanel is added before fields so that the left-docked fields take their strip
            // first and ImagePanel fills only what remains; swapping these two lines would let the
            // image lie under the fields.
            Controls.Add(ImagePanel);
            Controls.Add(fields);
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
