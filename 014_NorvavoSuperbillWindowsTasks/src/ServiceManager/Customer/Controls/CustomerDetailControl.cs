/*
 * Shows one customer for editing in tabs, with lookup lists. The owner passes in DataViews through
 * write-only properties. Each setter binds tab fields or lookup lists to columns of the customer's
 * view, which is held in _customerDV and shared by binding, Save and Cancel. Set
 * CustomerDataSource before the lookup lists: SetList binds a list's selected value only when the
 * customer view already exists, so a list set earlier is filled but never tied to the row. Save
 * and Cancel first end or cancel the pending edit on the customer's binding, then raise their
 * events. The Other tab's clearinghouse requests are passed on as this control's own events.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    /// <summary>
    /// A customer account in tabs: General, Account and Other (the customer tab controls),
    /// Demographics and the cancellation History, with Save and Cancel and a line for errors.
    /// </summary>
    public class CustomerDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Hidden until the owner sets DisplayMessage; ErrorMessage only changes its text.
        /// </summary>
        private readonly Label _message = new Label();
        private readonly TabControl _tabs = new TabControl();
        private readonly CustomerDetailGeneralTab _general = new CustomerDetailGeneralTab();
        private readonly CustomerDetailAccountTab _account = new CustomerDetailAccountTab();
        private readonly CustomerDetailOtherTab _other = new CustomerDetailOtherTab();
        /// <summary>
        /// Each lookup list is a drop-down list, so only an entry of its list can be chosen.
        /// </summary>
        private readonly ComboBox _referral = NewList();
        private readonly ComboBox _employees = NewList();
        private readonly ComboBox _users = NewList();
        private readonly ComboBox _revenues = NewList();
        private readonly ComboBox _physicians = NewList();
        private readonly DataGridView _history = new DataGridView();
        /// <summary>
        /// Null until CustomerDataSource is set; Bind, SetList, Event_Save and Event_Cancel all
        /// read it.
        /// </summary>
        private DataView _customerDV;

        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler SelectClearinghouseConnection;
        public event EventHandler DeleteClearinghouseConnection;

        public CustomerDetailControl()
        {
            _message.Dock = DockStyle.Top;
            _message.ForeColor = System.Drawing.Color.Firebrick;
            _message.Visible = false;

            Panel demographics = new Panel();
            LabeledRows rows = new LabeledRows(demographics);
            rows.Add("Referral source:", _referral);
            rows.Add("Employees:", _employees);
            rows.Add("Users:", _users);
            rows.Add("Annual revenue:", _revenues);
            rows.Add("Physicians:", _physicians);

            _history.ReadOnly = true;
            _history.AllowUserToAddRows = false;
            _history.AllowUserToDeleteRows = false;
            _history.Dock = DockStyle.Fill;

            _tabs.Dock = DockStyle.Fill;
            AddTab("General", _general);
            AddTab("Account", _account);
            AddTab("Other", _other);
            AddTab("Demographics", demographics);
            AddTab("History", _history);
            // The tabs fill the panel and are added before the top-docked message line, so the
            // message takes the top strip and the tabs get what is left.
            _mainPanel.Controls.Add(_tabs);
            _mainPanel.Controls.Add(_message);

            // Re-raising through Raise makes this control the sender, not the Other tab.
            _other.SelectClearinghouseConnection += delegate { Raise(SelectClearinghouseConnection); };
            _other.DeleteClearinghouseConnection += delegate { Raise(DeleteClearinghouseConnection); };

            SaveButton saveButton = new SaveButton();
            saveButton.Text = "Save";
            saveButton.Click += Event_Save;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Click += Event_Cancel;
            AddButton(saveButton);
            AddButton(cancelButton);
        }

        /// <summary>
        /// The customer's row, bound to the tabs' fields.
        /// </summary>
        public DataView CustomerDataSource
        {
            set
            {
                _customerDV = value;
                // A null view binds nothing, and Save and Cancel then skip their edit step.
                if (value == null) return;

                // Bind skips any column the view's table lacks, so that field stays unbound and
                // nothing throws.
                Bind(_general.CustomerName, "Text", "CompanyName");
                Bind(_general.ContactFullname, "Prefix", "ContactPrefix");
                Bind(_general.ContactFullname, "FirstName", "ContactFirstName");
                Bind(_general.ContactFullname, "MiddleName", "ContactMiddleName");
                Bind(_general.ContactFullname, "LastName", "ContactLastName");
                Bind(_general.ContactFullname, "Suffix", "ContactSuffix");
                Bind(_general.ContactTitle, "Text", "ContactTitle");
                Bind(_general.ContactPhone, "Text", "ContactPhone");
                Bind(_general.ContactPhoneExt, "Text", "ContactPhoneExt");
                Bind(_general.ContactEmail, "Text", "ContactEmail");
                Bind(_general.CustomerAddress, "AddressStreetLine1", "AddressLine1");
                Bind(_general.CustomerAddress, "AddressStreetLine2", "AddressLine2");
                Bind(_general.CustomerAddress, "AddressCity", "City");
                Bind(_general.CustomerAddress, "AddressState", "State");
                Bind(_general.CustomerAddress, "AddressZipCode", "Zip");
                Bind(_general.Notes, "Text", "Notes");

                Bind(_account.CreatedDate, "Text", "CreatedDate");
                Bind(_account.TypeComboBox, "Text", "CustomerType");
                Bind(_account.AccountLocked, "Checked", "AccountLocked");
                Bind(_account.Password, "Text", "DatabasePassword");
                Bind(_account.SendNewsletter, "Checked", "SendNewsletter");
                Bind(_account.Prepopulated, "Checked", "Prepopulated");
                Bind(_account.InstitutionalBillingEdit, "Checked", "InstitutionalBillingEnabled");
                Bind(_account.PracticeFusionAutoLinkIDTextBox, "Text", "PracticeFusionAutoLinkID");
                Bind(_account.timezoneCheckbox, "Checked", "EnforceTimeZone");
                Bind(_account.CancelledCheckbox, "Checked", "Cancelled");
                Bind(_account.EnableCaseSelectorCheckbox, "Checked", "EncounterApprovedCaseSelectorEnabled");
                Bind(_account.PreventOverReversalsCheckbox, "Checked", "PreventOverReversalsEnabled");
                Bind(_account.AutolocksWhenPastDue, "Checked", "AutoLocksWhenPastDue");
                Bind(_account.LockedForPastDuePayment, "Checked", "LockedForPastDuePayment");
                Bind(_account.UseUpdatedSecondaryERALogic, "Checked", "UseUpdatedSecondaryERALogic");
                Bind(_other.ClearinghouseConnectionName1, "Text", "ClearinghouseConnectionName");
            }
        }

        public DataView ReferralDataSource
        {
            // The value column is both the list's key and the customer column its selection is
            // bound to.
            set { SetList(_referral, value, "MarketingSourceID"); }
        }

        public DataView EmployeesDataSource
        {
            set { SetList(_employees, value, "NumOfEmployeesID"); }
        }

        public DataView UsersDataSource
        {
            set { SetList(_users, value, "NumOfUsersID"); }
        }

        public DataView RevenuesDataSource
        {
            set { SetList(_revenues, value, "AnnualCompanyRevenueID"); }
        }

        public DataView PhysiciansDataSource
        {
            set { SetList(_physicians, value, "NumOfPhysiciansID"); }
        }

        public DataView EditionTypesDataSource
        {
            // Only here do the two names differ: the list keeps EditionTypeID, but its selection
            // is bound to the customer's SignupEdition column.
            set { SetList(_account.SignupEditionComboBox, value, "EditionTypeID", "SignupEdition"); }
        }

        public DataView PartnerDataSource
        {
            set { SetList(_account.PartnerEdit, value, "PartnerID"); }
        }

        public DataView SupportTypeDataSource
        {
            set { SetList(_account.SupportType, value, "SupportTypeID"); }
        }

        /// <summary>
        /// The customer's cancellations (date, reason, sub-reason), newest first as given.
        /// </summary>
        public DataView CustomerHistoryDataSource
        {
            set
            {
                _history.DataSource = value;
                // With no history the cancellation boxes keep whatever text they had.
                if (value == null || value.Count == 0) return;
                // Only row 0 is read. With three cancellations, the boxes show the first row as
                // the view orders it.
                SetFromHistory(_account.CancellationDate, value, "CancellationDate");
                SetFromHistory(_account.CancellationReason, value, "CancellationReason");
                SetFromHistory(_account.CancellationSubReason, value, "CancellationSubReason");
            }
        }

        /// <summary>
        /// The password typed a second time, to compare with the one bound.
        /// </summary>
        public string ConfirmPassword
        {
            // Read straight from the box and never bound, so it never reaches the customer's row.
            get { return _account.ConfirmPassword.Text; }
        }

        public string ErrorMessage
        {
            set { _message.Text = value; }
        }

        public bool DisplayMessage
        {
            set { _message.Visible = value; }
        }

        private void AddTab(string title, Control page)
        {
            TabPage tab = new TabPage(title);
            // A page taller than the tab can then be scrolled.
            tab.AutoScroll = true;
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            _tabs.TabPages.Add(tab);
        }

        private void Bind(Control control, string property, string column)
        {
            // Needs _customerDV to be set; every caller checks it first.
            if (_customerDV.Table.Columns.Contains(column))
            {
                AddBinding(control, property, _customerDV, column);
            }
        }

        private void SetList(ComboBox list, DataView items, string valueColumn)
        {
            SetList(list, items, valueColumn, valueColumn);
        }

        /// <summary>
        /// Fills the list (its text is the first text column) and binds its value to the
        /// customer's column.
        /// </summary>
        private void SetList(ComboBox list, DataView items, string valueColumn, string customerColumn)
        {
            // A null view leaves the list as it was.
            if (items == null) return;
            // Shows the first text column. With columns ID (int), Name (string) and Code (string),
            // Name is shown; a table with no text column shows the value column itself.
            list.DisplayMember = TextColumn(items, valueColumn);
            list.ValueMember = valueColumn;
            list.DataSource = items;
            // A list given before the customer view is filled but left unbound.
            if (_customerDV != null)
            {
                Bind(list, "SelectedValue", customerColumn);
            }
        }

        private static string TextColumn(DataView items, string fallback)
        {
            // Walks the columns in table order and stops at the first string column.
            foreach (DataColumn column in items.Table.Columns)
            {
                if (column.DataType == typeof(string)) return column.ColumnName;
            }
            return fallback;
        }

        private static void SetFromHistory(TextBox box, DataView history, string column)
        {
            if (history.Table.Columns.Contains(column))
            {
                // A DBNull cell becomes an empty string through Convert.ToString.
                box.Text = Convert.ToString(history[0][column]);
            }
        }

        /// <summary>
        /// Ends the edit of the customer's row (a new customer's row joins its table) before the
        /// task saves it.
        /// </summary>
        private void Event_Save(object sender, EventArgs e)
        {
            // Ending the edit pushes the values still held in controls into the row. Without it,
            // the value being typed when Save is clicked could miss the save.
            if (_customerDV != null)
            {
                ((CurrencyManager)BindingContext[_customerDV]).EndCurrentEdit();
            }
            // Raised even when there is no customer view.
            Raise(Save);
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            // Discards the row's uncommitted changes, so the fields show the row's values again.
            if (_customerDV != null)
            {
                ((CurrencyManager)BindingContext[_customerDV]).CancelCurrentEdit();
            }
            Raise(Cancel);
        }

        private void Raise(EventHandler handler)
        {
            // A null handler means nobody has subscribed, and nothing happens.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            // The user cannot type free text; only list entries can be picked.
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
