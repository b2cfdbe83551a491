/*
 * Builds the provider general tab from absolute positions. Its nine children are seven panels and
 * two separators, each at a fixed point. Rows are placed inside each panel at a row index with
 * FieldTable.Place. Nothing is docked or flowing, so hiding a panel leaves a blank band and moving
 * one means changing its Location. The middle top pair of panels is hidden only as a unit, through
 * InternalProviderDetailsVisible. Most panels, editors and labels are public so the owner can
 * bind, hide or move them.
 */
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// General tab of ProviderDetailControl. The editors sit at fixed places in a two-column grid
    /// of panels, because the owner moves the date of birth and the lower panels up when it
    /// shows a referring provider (see RenderForReferringProvider).
    /// </summary>
    public class ProviderDetailGeneral : UserControl
    {
        /// <summary>
        /// Two 410-pixel columns, the left at x 0 and the right at x 415, leave a 5-pixel gutter.
        /// The layout is 825 wide in total.
        /// </summary>
        public Panel panelScaleTopLeft1 = new Panel { Location = new Point(0, 0), Size = new Size(410, 100) };
        public Panel panelScaleTopRight1 = new Panel { Location = new Point(415, 0), Size = new Size(410, 100) };
        /// <summary>
        /// Separators start at x 5 and run 815 pixels, ending at x 820. The first sits at y 103,
        /// inside the gap between the top band (0 to 100) and the next (from 110).
        /// </summary>
        public Separator Separator1 = new Separator { Location = new Point(5, 103), Size = new Size(815, 2) };
        /// <summary>
        /// Private, unlike its neighbours, so within this class only InternalProviderDetailsVisible
        /// hides it, always together with the right-hand panel.
        /// </summary>
        private readonly Panel panelScaleMiddleTopLeft1 = new Panel { Location = new Point(0, 110), Size = new Size(410, 75) };
        public Panel panelScaleMiddleTopRight1 = new Panel { Location = new Point(415, 110), Size = new Size(410, 75) };
        public Separator Separator2 = new Separator { Location = new Point(5, 188), Size = new Size(815, 2) };
        /// <summary>
        /// Vertical bands run 0 to 100, 110 to 185, 200 to 325 and 330 to 480. Hiding the 110 to
        /// 185 pair leaves its 75 pixels blank, because the later panels keep their Locations.
        /// </summary>
        public Panel panelScaleMiddleLeft2 = new Panel { Location = new Point(0, 200), Size = new Size(410, 125) };
        public Panel panelScaleMiddleRight2 = new Panel { Location = new Point(415, 200), Size = new Size(410, 125) };
        /// <summary>
        /// The only full-width panel, 825 wide and spanning both columns.
        /// </summary>
        public Panel panelScaleBottomleft1 = new Panel { Location = new Point(0, 330), Size = new Size(825, 150) };

        public FullNameControl NameControl = new FullNameControl();
        public Label UserAssociation = new Label { Text = "User:" };
        public ComboBox UserAssociationCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        public Button AddNewUser = new Button { Text = "New User...", AutoSize = true };
        public LookupBox Specialty = new LookupBox { Width = 250 };
        public Button SpecialtyBtn = new Button { Text = "...", Width = 30 };
        public TextBox NPI = new TextBox { MaxLength = 10, Width = 150 };

        public TextBox DegreeBox = new TextBox { Width = 150 };
        /// <summary>
        /// Kept in a field, unlike most captions, so the label can be reached together with
        /// DobDate.
        /// </summary>
        public Label _dobLabel = new Label { Text = "Date of birth:" };
        /// <summary>
        /// ShowCheckBox lets the date be left unset, so the picker's Checked state, not its Value,
        /// tells whether a birth date was given.
        /// </summary>
        public DatePicker DobDate = new DatePicker { Width = 150, ShowCheckBox = true, Format = DateTimePickerFormat.Short };
        /// <summary>
        /// MaxLength 11 fits nine digits plus two dashes, as in 123-45-6789. Nothing restricts the
        /// characters typed.
        /// </summary>
        public TextBox SSN = new TextBox { MaxLength = 11, Width = 150 };
        public ComboBox ProviderTypeCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };

        public Button UserButton = new Button { Text = "User...", AutoSize = true };
        public LinkEditDeletable UserLink = new LinkEditDeletable { Width = 250 };
        public Label label7 = new Label { Text = "Encounter form:" };
        public ComboBox DefaultEncounterTemplateCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
        public ComboBox DepartmentCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };

        public AutoAddressControl AddressControl = new AutoAddressControl();
        public Label label6 = new Label { Text = "E-mail:", Visible = false };
        public TextBox EmailControl = new TextBox { Width = 250 };

        public TextBox HomePhone = new TextBox { Width = 150 };
        /// <summary>
        /// Each Extension() box follows its phone box in the same row.
        /// </summary>
        public TextBox HomePhoneExt = FieldTable.Extension();
        public TextBox WorkPhone = new TextBox { Width = 150 };
        public TextBox WorkPhoneExt = FieldTable.Extension();
        public TextBox MobilePhone = new TextBox { Width = 150 };
        public TextBox MobilePhoneExt = FieldTable.Extension();
        public TextBox PagerPhone = new TextBox { Width = 150 };
        public TextBox PagerPhoneExt = FieldTable.Extension();
        public TextBox FaxNumber = new TextBox { Width = 150 };
        public TextBox FaxNumberExt = FieldTable.Extension();

        public TextBox NotesBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(650, 80) };
        public Label ActiveLabel = new Label { Text = "Active:" };
        public CheckBox ActiveCheckbox = new CheckBox { AutoSize = true };
        /// <summary>
        /// The billing ID label and box both start hidden and must be shown together.
        /// </summary>
        public Label lblExternalBillingID = new Label { Text = "Billing ID:", Visible = false };
        public TextBox ExternalBillingID = new TextBox { Width = 150, Visible = false };

        /// <summary>
        /// Starts true to match the two panels, which are visible when created.
        /// </summary>
        private bool _internalProviderDetailsVisible = true;

        public ProviderDetailGeneral()
        {
            FieldTable.Place(panelScaleTopLeft1, 0, new Label { Text = "Name:" }, NameControl);
            FieldTable.Place(panelScaleTopLeft1, 1, UserAssociation, UserAssociationCombo, AddNewUser);
            FieldTable.Place(panelScaleTopLeft1, 2, new Label { Text = "Specialty:" }, Specialty, SpecialtyBtn);
            FieldTable.Place(panelScaleTopLeft1, 3, new Label { Text = "NPI:" }, NPI);

            FieldTable.Place(panelScaleTopRight1, 0, new Label { Text = "Degree:" }, DegreeBox);
            FieldTable.Place(panelScaleTopRight1, 1, _dobLabel, DobDate);
            FieldTable.Place(panelScaleTopRight1, 2, new Label { Text = "SSN:" }, SSN);
            FieldTable.Place(panelScaleTopRight1, 3, new Label { Text = "Type:" }, ProviderTypeCombo);

            FieldTable.Place(panelScaleMiddleTopLeft1, 0, new Label { Text = "Login:" }, UserLink, UserButton);

            FieldTable.Place(panelScaleMiddleTopRight1, 0, label7, DefaultEncounterTemplateCombo);
            FieldTable.Place(panelScaleMiddleTopRight1, 1, new Label { Text = "Department:" }, DepartmentCombo);

            // Placed at the panel's origin directly, not through Place. Its 405 width stays inside
            // the 410-pixel panel.
            AddressControl.Location = new Point(0, 0);
            AddressControl.Width = 405;
            panelScaleMiddleLeft2.Controls.Add(AddressControl);
            // Uses row index 4 rather than 0, because the address control already covers the top
            // of the panel.
            FieldTable.Place(panelScaleMiddleLeft2, 4, label6, EmailControl);

            FieldTable.Place(panelScaleMiddleRight2, 0, new Label { Text = "Home:" }, HomePhone, HomePhoneExt);
            FieldTable.Place(panelScaleMiddleRight2, 1, new Label { Text = "Work:" }, WorkPhone, WorkPhoneExt);
            FieldTable.Place(panelScaleMiddleRight2, 2, new Label { Text = "Mobile:" }, MobilePhone, MobilePhoneExt);
            FieldTable.Place(panelScaleMiddleRight2, 3, new Label { Text = "Pager:" }, PagerPhone, PagerPhoneExt);
            FieldTable.Place(panelScaleMiddleRight2, 4, new Label { Text = "Fax:" }, FaxNumber, FaxNumberExt);

            FieldTable.Place(panelScaleBottomleft1, 0, ActiveLabel, ActiveCheckbox);
            FieldTable.Place(panelScaleBottomleft1, 1, lblExternalBillingID, ExternalBillingID);
            FieldTable.Place(panelScaleBottomleft1, 2, new Label { Text = "Notes:" }, NotesBox);

            // Scroll bars appear when the client area is smaller than the 825 by 480 area the
            // children cover.
            AutoScroll = true;
            // Add order does not affect layout, since every child has an explicit Location and
            // none is docked.
            Controls.AddRange(new Control[] { panelScaleTopLeft1, panelScaleTopRight1, Separator1, panelScaleMiddleTopLeft1,
                panelScaleMiddleTopRight1, Separator2, panelScaleMiddleLeft2, panelScaleMiddleRight2, panelScaleBottomleft1 });
        }

        /// <summary>
        /// Shows or hides what only applies to providers of the practice: the login user, the
        /// default encounter form and the department.
        /// </summary>
        public bool InternalProviderDetailsVisible
        {
            // Reports the stored flag, not the panels' Visible. A panel's Visible also reads false
            // while the control or its form is hidden.
            get { return _internalProviderDetailsVisible; }
            set
            {
                // The flag is stored first. Then one chained assignment gives both middle top
                // panels the same value, so they never differ.
                _internalProviderDetailsVisible = value;
                panelScaleMiddleTopLeft1.Visible = panelScaleMiddleTopRight1.Visible = value;
            }
        }
    }
}
