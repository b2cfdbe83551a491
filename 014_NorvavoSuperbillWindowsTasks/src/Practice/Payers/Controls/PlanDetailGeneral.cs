/*
 * Lays out the plan's general tab in code. The plan fields sit at the left of panelTop, the
 * contact fields in a right-hand panel beside them, and the review fields in panel6 at the bottom
 * of panelTop. The notes fill panelNotes below. Clicks, deletes, double-clicks, text changes and
 * address validation from the child controls are raised again as this control's own events, with
 * this control as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    /// <summary>
    /// General tab of the insurance plan detail and merge controls. panelTop holds the plan
    /// fields, with the review fields in panel6 at its bottom, and panelNotes holds the notes
    /// below it; the owner resizes the two when it hides the review fields.
    /// </summary>
    public class PlanDetailGeneral : UserControl
    {
        public event EventHandler SelectInsuranceCompany;
        public event EventHandler DeleteInsuranceCompany;
        public event EventHandler ShowInsuranceCompany;
        public event EventHandler AddressValidated;
        public event EventHandler InsuranceCompanyTextChanged;

        public Panel panelMain = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// The 225 height of panelTop is panel6's top at 150 plus its height of 75.
        /// </summary>
        public Panel panelTop = new Panel { Location = new Point(0, 0), Size = new Size(830, 225), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        public Panel panel6 = new Panel { Location = new Point(0, 150), Size = new Size(830, 75) };
        public Panel panelNotes = new Panel { Location = new Point(0, 220), Size = new Size(830, 150), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };

        public TextBox NameBox = new TextBox { MaxLength = 128, Width = 300 };
        public LinkEditDeletable InsuranceCompanyLinkEdit = new LinkEditDeletable { Width = 300 };
        public Button InsuranceCompanyButton = new Button { Text = "...", Width = 30 };
        public AutoAddressControl AddressControl = new AutoAddressControl { Location = new Point(0, 50), Width = 410 };
        public FullNameControl ContactName = new FullNameControl { Width = 300 };
        public TextBox ContactPhone = new TextBox { Width = 150 };
        public TextBox ContactPhoneExt = FieldTable.Extension();
        public TextBox ContactFax = new TextBox { Width = 150 };
        public TextBox ContactFaxExt = FieldTable.Extension();

        public Label label10 = new Label { Text = "Review status:" };
        public ComboBox ReviewCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        public Label _reviewLabel = new Label { Text = "Only reviewed plans are shared with other practices.", AutoSize = true };
        public Label createdByLabel = new Label { Text = "Created by:" };
        public Label CreatedBy = new Label { AutoSize = true };

        public TextBox NotesBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public PlanDetailGeneral()
        {
            // The right panel starts at x 415, just past the address control, which is 410 wide at
            // x 0.
            var right = new Panel { Location = new Point(415, 0), Size = new Size(415, 150) };
            FieldTable.Place(panelTop, 0, new Label { Text = "Plan name:" }, NameBox);
            FieldTable.Place(panelTop, 1, new Label { Text = "Insurance:" }, InsuranceCompanyLinkEdit, InsuranceCompanyButton);
            panelTop.Controls.Add(AddressControl);
            FieldTable.Place(right, 0, new Label { Text = "Contact:" }, ContactName);
            FieldTable.Place(right, 1, new Label { Text = "Phone:" }, ContactPhone, ContactPhoneExt);
            FieldTable.Place(right, 2, new Label { Text = "Fax:" }, ContactFax, ContactFaxExt);
            panelTop.Controls.Add(right);

            FieldTable.Place(panel6, 0, label10, ReviewCombo);
            // Row 1 of panel6 is left empty for this label, which is placed by hand under the
            // review combo.
            _reviewLabel.Location = new Point(84, 27);
            panel6.Controls.Add(_reviewLabel);
            FieldTable.Place(panel6, 2, createdByLabel, CreatedBy);
            panelTop.Controls.Add(panel6);

            panelNotes.Controls.Add(NotesBox);
            // The label is added after the filled text box, so docking places the label at the top
            // first, and the text box then fills the space that is left.
            panelNotes.Controls.Add(new Label { Text = "Notes:", Dock = DockStyle.Top });

            panelMain.Controls.Add(panelTop);
            panelMain.Controls.Add(panelNotes);
            // The notes stretch to the bottom of the main panel, 7 pixels short of it, and are
            // never less than 40 high. A main height of 400 gives 400 - 220 - 7 = 173, while a
            // height of 250 would give 23 and is raised to 40.
            panelMain.Resize += (s, e) => panelNotes.Height = Math.Max(40, panelMain.Height - panelNotes.Top - 7);
            Controls.Add(panelMain);

            // Each child event is raised again with no arguments, so subscribers see this control
            // as the sender and not the child that fired.
            InsuranceCompanyButton.Click += (s, e) => Raise(SelectInsuranceCompany);
            InsuranceCompanyLinkEdit.DeleteEvent += (s, e) => Raise(DeleteInsuranceCompany);
            InsuranceCompanyLinkEdit.DoubleClicked += (s, e) => Raise(ShowInsuranceCompany);
            InsuranceCompanyLinkEdit.TextChanged += (s, e) => Raise(InsuranceCompanyTextChanged);
            AddressControl.Validated += (s, e) => Raise(AddressValidated);
        }

        public void SetFocusToPlanName()
        {
            NameBox.Focus();
        }

        public void SetFocusToAddress()
        {
            AddressControl.Focus();
        }

        private void Raise(EventHandler handler)
        {
            // An event with no subscribers is skipped.
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
