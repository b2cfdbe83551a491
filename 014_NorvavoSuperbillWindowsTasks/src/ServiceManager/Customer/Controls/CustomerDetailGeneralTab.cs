/*
 * Lays out a customer detail tab with the customer name and address on the left, primary contact
 * name, title, phone, extension and email on the right, and a multiline notes box across the
 * bottom. The input controls are internal fields, so other code in the assembly fills and reads
 * them directly, and this class holds no data of its own. On each resize, the main panel is kept
 * 10 pixels smaller than the control and split into two equal columns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    
    public class CustomerDetailGeneralTab : UserControl
    {
        private Panel _bottomPanel;
        private Panel _leftPanel;
        private Panel _rightPanel;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription1;
        private Panel _mainPanel;
        private Label _customerNameLabel;
        internal TextBox CustomerName;
        internal Norvavo.Windows.Forms.FullNameControl ContactFullname;
        private Label label1;
        private Label label2;
        internal TextBox ContactPhoneExt;
        internal Norvavo.Windows.Forms.EmailControl ContactEmail;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription _notesDescription;
        internal TextBox Notes;
        internal TextBox ContactPhone;
        internal TextBox ContactTitle;
        internal Norvavo.Windows.Forms.AutoAddressControl CustomerAddress;
        private Container components;

        public CustomerDetailGeneralTab()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._rightPanel = new Panel();
            this.ContactEmail = new Norvavo.Windows.Forms.EmailControl();
            this.ContactPhoneExt = new TextBox();
            this.label2 = new Label();
            this.ContactPhone = new TextBox();
            this.label1 = new Label();
            this.ContactTitle = new TextBox();
            this.ContactFullname = new Norvavo.Windows.Forms.FullNameControl();
            this.separatorDescription1 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this._leftPanel = new Panel();
            this._customerNameLabel = new Label();
            this.CustomerName = new TextBox();
            this.CustomerAddress = new Norvavo.Windows.Forms.AutoAddressControl();
            this._bottomPanel = new Panel();
            this.Notes = new TextBox();
            this._notesDescription = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this._mainPanel = new Panel();
            this._rightPanel.SuspendLayout();
            this._leftPanel.SuspendLayout();
            this._bottomPanel.SuspendLayout();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rightPanel
            // 
            this._rightPanel.Controls.Add(this.ContactEmail);
            this._rightPanel.Controls.Add(this.ContactPhoneExt);
            this._rightPanel.Controls.Add(this.label2);
            this._rightPanel.Controls.Add(this.ContactPhone);
            this._rightPanel.Controls.Add(this.label1);
            this._rightPanel.Controls.Add(this.ContactTitle);
            this._rightPanel.Controls.Add(this.ContactFullname);
            this._rightPanel.Controls.Add(this.separatorDescription1);
            this._rightPanel.Location = new Point(264, 0);
            this._rightPanel.Name = "_rightPanel";
            this._rightPanel.Size = new Size(256, 130);
            this._rightPanel.TabIndex = 1;
            // 
            // ContactEmail
            // 
            this.ContactEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ContactEmail.EmailAddress = "";
            this.ContactEmail.ImageShown = false;
            this.ContactEmail.Label = "Email:";
            this.ContactEmail.Location = new Point(-4, 105);
            this.ContactEmail.MaxLength = 32767;
            this.ContactEmail.Name = "ContactEmail";
            this.ContactEmail.Size = new Size(293, 24);
            this.ContactEmail.TabIndex = 16;
            // 
            // ContactPhoneExt
            // 
            this.ContactPhoneExt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ContactPhoneExt.Location = new Point(200, 80);
            this.ContactPhoneExt.Name = "ContactPhoneExt";
            this.ContactPhoneExt.Size = new Size(57, 20);
            this.ContactPhoneExt.TabIndex = 15;
            this.ContactPhoneExt.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0, 82);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 16);
            this.label2.TabIndex = 14;
            this.label2.Text = "Phone:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ContactPhone
            // 
            this.ContactPhone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ContactPhone.Location = new Point(81, 80);
            this.ContactPhone.Name = "ContactPhone";
            this.ContactPhone.Size = new Size(112, 20);
            this.ContactPhone.TabIndex = 13;
            this.ContactPhone.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(29, 16);
            this.label1.TabIndex = 12;
            this.label1.Text = "Title:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ContactTitle
            // 
            this.ContactTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ContactTitle.Location = new Point(81, 55);
            this.ContactTitle.Name = "ContactTitle";
            this.ContactTitle.Size = new Size(176, 20);
            this.ContactTitle.TabIndex = 11;
            this.ContactTitle.Text = "";
            // 
            // ContactFullname
            // 
            this.ContactFullname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ContactFullname.ButtonFlatStyle = FlatStyle.Flat;
            this.ContactFullname.FirstName = "";
            this.ContactFullname.FirstNameMaxLength = -1;
            this.ContactFullname.FullName = "";
            this.ContactFullname.LastName = "";
            this.ContactFullname.LastNameMaxLength = -1;
            this.ContactFullname.Location = new Point(-4, 30);
            this.ContactFullname.MiddleName = "";
            this.ContactFullname.MiddleNameMaxLength = -1;
            this.ContactFullname.Name = "ContactFullname";
            this.ContactFullname.Prefix = "";
            this.ContactFullname.PrefixMaxLength = -1;
            this.ContactFullname.Size = new Size(261, 24);
            this.ContactFullname.Suffix = "";
            this.ContactFullname.SuffixMaxLength = -1;
            this.ContactFullname.TabIndex = 10;
            // 
            // separatorDescription1
            // 
            this.separatorDescription1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.separatorDescription1.DescriptionText = "Primary Contact";
            this.separatorDescription1.FlushLeft = true;
            this.separatorDescription1.Location = new Point(-1, 7);
            this.separatorDescription1.Name = "separatorDescription1";
            this.separatorDescription1.Size = new Size(260, 16);
            this.separatorDescription1.TabIndex = 0;
            this.separatorDescription1.TabStop = false;
            // 
            // _leftPanel
            // 
            this._leftPanel.Controls.Add(this._customerNameLabel);
            this._leftPanel.Controls.Add(this.CustomerName);
            this._leftPanel.Controls.Add(this.CustomerAddress);
            this._leftPanel.Location = new Point(0, 0);
            this._leftPanel.Name = "_leftPanel";
            this._leftPanel.Size = new Size(256, 130);
            this._leftPanel.TabIndex = 0;
            // 
            // _customerNameLabel
            // 
            this._customerNameLabel.Location = new Point(-1, 7);
            this._customerNameLabel.Name = "_customerNameLabel";
            this._customerNameLabel.Size = new Size(72, 16);
            this._customerNameLabel.TabIndex = 3;
            this._customerNameLabel.Text = "Name:";
            this._customerNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // CustomerName
            // 
            this.CustomerName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomerName.Location = new Point(83, 5);
            this.CustomerName.Name = "CustomerName";
            this.CustomerName.Size = new Size(169, 20);
            this.CustomerName.TabIndex = 0;
            this.CustomerName.Text = "";
            // 
            // CustomerAddress
            // 
            this.CustomerAddress.AddressStreetLine1 = "";
            this.CustomerAddress.AddressLine1MaxLength = -1;
            this.CustomerAddress.AddressStreetLine2 = "";
            this.CustomerAddress.AddressLine2MaxLength = -1;
            this.CustomerAddress.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomerAddress.ButtonFlatStyle = FlatStyle.Flat;
            this.CustomerAddress.AddressCity = "";
            this.CustomerAddress.CityMaxLength = -1;
            this.CustomerAddress.AddressCountry = "United States of America";
            this.CustomerAddress.CountryDataSource = null;
            this.CustomerAddress.CountryDisplayMember = "";
            this.CustomerAddress.CountryMaxLength = -1;
            this.CustomerAddress.CountryValueMember = "";
            this.CustomerAddress.ImageShown = false;
            this.CustomerAddress.Location = new Point(-2, 30);
            this.CustomerAddress.Name = "CustomerAddress";
            this.CustomerAddress.Size = new Size(254, 95);
            this.CustomerAddress.AddressState = "";
            this.CustomerAddress.StateMaxLength = -1;
            this.CustomerAddress.TabIndex = 1;
            this.CustomerAddress.AddressZipCode = "";
            this.CustomerAddress.ZipCodeMaxLength = -1;
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._bottomPanel.Controls.Add(this.Notes);
            this._bottomPanel.Controls.Add(this._notesDescription);
            this._bottomPanel.Location = new Point(0, 130);
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.Size = new Size(520, 211);
            this._bottomPanel.TabIndex = 2;
            // 
            // Notes
            // 
            this.Notes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Notes.Location = new Point(0, 20);
            this.Notes.Multiline = true;
            this.Notes.Name = "Notes";
            this.Notes.Size = new Size(519, 190);
            this.Notes.TabIndex = 24;
            this.Notes.Text = "";
            // 
            // _notesDescription
            // 
            this._notesDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._notesDescription.DescriptionText = "Notes";
            this._notesDescription.FlushLeft = true;
            this._notesDescription.Location = new Point(-1, 0);
            this._notesDescription.Name = "_notesDescription";
            this._notesDescription.Size = new Size(520, 16);
            this._notesDescription.TabIndex = 1;
            this._notesDescription.TabStop = false;
            // 
            // _mainPanel
            // 
            this._mainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._mainPanel.Controls.Add(this._bottomPanel);
            this._mainPanel.Controls.Add(this._leftPanel);
            this._mainPanel.Controls.Add(this._rightPanel);
            this._mainPanel.Location = new Point(5, 5);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new Size(520, 342);
            this._mainPanel.TabIndex = 4;
            // 
            // CustomerDetailGeneralTab
            // 
            this.Controls.Add(this._mainPanel);
            this.Name = "CustomerDetailGeneralTab";
            this.Size = new Size(530, 352);
            this._rightPanel.ResumeLayout(false);
            this._leftPanel.ResumeLayout(false);
            this._bottomPanel.ResumeLayout(false);
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void OnResize(System.EventArgs e)
        {
            ResizePanels();

            base.OnResize(e);
        }

        private void ResizePanels()
        {
            SuspendLayout();

            _mainPanel.Width = Width - 10;
            _mainPanel.Height = Height - 10;

            // The two columns have a 5 pixel gap between them, and integer division drops any odd
            // pixel. For example, a 530 wide control gives a main panel of 520, columns of
            // (520-5)/2 = 257, and a right column starting at 262.
            int halfDifference = (_mainPanel.Width - 5) / 2;

            _leftPanel.Width = halfDifference;
            _rightPanel.Left = _leftPanel.Left + _leftPanel.Width + 5;
            _rightPanel.Width = halfDifference;

            ResumeLayout(true);
        }
    }
}
