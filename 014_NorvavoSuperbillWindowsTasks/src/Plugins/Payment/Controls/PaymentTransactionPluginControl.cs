/*
 * Hosts the transaction grid and entry fields of PaymentTransactionPluginGeneral and keeps a
 * claim's transactions in a DataView. That view is shared by a BindingSource and the grid. The
 * owner first sets the claim, encounter, payment and date properties and the list data sources.
 * After that, manual posting (Event_PostItem) and ERA results (AddClaimTransactions) both add rows
 * through NewTransaction. Those rows stay unsaved (Added) until the owner saves them. Only unsaved
 * rows can be deleted, whether by the Delete key, a rerun of the ERA rules or an encounter's
 * removal. Events tell the owner when rows were posted or removed, and when a PAY posting should
 * clear the paid amount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    /// <summary>
    /// A claim's transactions (PaymentTransactionPluginGeneral's grid) and the entry that posts a
    /// new one: its type, amount, adjustment code, transfer or payer, status reasons, date and
    /// notes. Posted items become unsaved rows of the claim's transaction view, which the plugin
    /// saves with the payment; ERA results are added the same way.
    /// </summary>
    public class PaymentTransactionPluginControl : TemplateFormControl
    {
        /// <summary>
        /// Internal so other code in the plugin assembly can reach the general panel's controls
        /// directly.
        /// </summary>
        internal PaymentTransactionPluginGeneral _general = new PaymentTransactionPluginGeneral();
        /// <summary>
        /// Holds the same DataView as the grid. Its Current row is the one the Delete key removes,
        /// and every add or remove reads its DataSource.
        /// </summary>
        private readonly BindingSource _transactions = new BindingSource();
        /// <summary>
        /// These three views are kept so that their "Visible" filters can be applied again later by
        /// the Update methods.
        /// </summary>
        private DataView _transactionTypes;
        private DataView _transferOptions;
        private DataView _insurancePayers;

        public event EventHandler ClaimTransactionPosted;
        public event EventHandler ClaimTransactionRemoved;
        public event EventHandler ClearPaidAmount;

        public PaymentTransactionPluginControl(bool claimDetailMode)
        {
            ButtonPanelVisible = false;
            _general.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_general);
            _general.ClaimDetailMode = claimDetailMode;
            _general.PostItemButton.Click += Event_PostItem;
            _general.ClearItemButton.Click += delegate { ClearClaimTransactionFields(); };
            _general.TransactionsGrid.DeleteKeyDown += Event_RemoveItem;
            // Starts with the message panel hidden, because a null message is shown as empty text.
            SetClaimMessage(null);
        }

        public MultilineGrid TransactionsGrid
        {
            get { return _general.TransactionsGrid; }
        }

        public bool ClaimDetailMode
        {
            get { return _general.ClaimDetailMode; }
            set { _general.ClaimDetailMode = value; }
        }

        public BindingSource ClaimTransactionBindingSource
        {
            get { return _transactions; }
        }

        public int ClaimID { get; set; }

        public int EncounterID { get; set; }

        public int PaymentID { get; set; }

        public decimal PaymentAmount { get; set; }

        public decimal UnappliedPaymentAmount { get; set; }

        public ClosingTheBooksDate ClosingDate { get; set; }

        public DateTime PaymentPostingDate
        {
            // An empty or non-date picker value counts as today. New rows and the closed-books
            // check always get a date.
            get { return _general.TransactionDatePicker.ObjectValue is DateTime ? (DateTime)_general.TransactionDatePicker.ObjectValue : DateTime.Today; }
            set { _general.TransactionDatePicker.ObjectValue = value; }
        }

        public bool PostingERA { get; set; }

        public PaymentSource PaymentSource { get; set; }

        /// <summary>
        /// The grid's set-up document; its grid/columns element gives the columns.
        /// </summary>
        public XmlDocument TransactionsColumnDef
        {
            // Only the grid/columns element is passed on. A document without one, or a null
            // document, gives the grid null columns.
            set { _general.TransactionsGrid.Columns = value == null ? null : value.SelectSingleNode("//grid/columns") as XmlElement; }
        }

        /// <summary>
        /// The claim's transactions, shown in the grid; posted items are added to it.
        /// </summary>
        public DataView ClaimTransactionDataSource
        {
            set
            {
                // The view goes to both the BindingSource and the grid, so adds and deletes
                // through the view show in the grid, and Current follows the grid's selection.
                _transactions.DataSource = value;
                _general.TransactionsGrid.DataSource = value;
            }
        }

        /// <summary>
        /// The kinds of transaction (TypeCode, DisplayName, Visible); only the visible ones are
        /// offered.
        /// </summary>
        public DataView TransactionTypeDataSource
        {
            set
            {
                _transactionTypes = value;
                SetList(_general.TransactionTypes, value, "DisplayName", "TypeCode");
                // Filters the new list to its visible types straight away.
                UpdateTransactionTypeVisibility(false);
            }
        }

        public DataView AdjustmentCodeDataSource
        {
            set { SetList(_general.AdjustmentCodes, value, "DisplayName", "Code"); }
        }

        public DataView ChangeStatusReasonsDataSource
        {
            set
            {
                SetList(_general.ChangeStatusReasons1, value, null, null);
                // The second list gets its own DataView over the same table. With one shared view,
                // both combos would share a CurrencyManager, and choosing a reason in one would
                // change the other.
                SetList(_general.ChangeStatusReasons2, value == null ? null : new DataView(value.Table), null, null);
            }
        }

        public DataView TransferOptionDataSource
        {
            set
            {
                _transferOptions = value;
                SetList(_general.TransferOptions, value, "TransferOptionName", "InsPolicyID");
                UpdateTransferOptions();
            }
        }

        public DataView InsurancePayersDataSource
        {
            set
            {
                _insurancePayers = value;
                SetList(_general.InsurancePayers, value, "TransferOptionName", "InsPolicyID");
                UpdateInsurancePayerOptions();
            }
        }

        public void SetClaimMessage(string message)
        {
            _general.ServiceLineMessageLabel.Text = message ?? string.Empty;
            // The panel shows only for a non-empty message, so null and "" both hide it.
            _general.ServiceLineMessagePanel.Visible = !string.IsNullOrEmpty(message);
        }

        public void RefreshTransactionGrid()
        {
            // ResetBindings(false) tells bound controls that values changed, not the schema, so
            // the grid re-reads its rows without rebuilding its columns.
            _transactions.ResetBindings(false);
            _general.TransactionsGrid.Refresh();
        }

        /// <summary>
        /// Offers the transaction types that are visible for the claim (all of them when asked).
        /// </summary>
        public void UpdateTransactionTypeVisibility(bool showAll)
        {
            ShowVisible(_transactionTypes, showAll);
        }

        public void UpdateTransferOptions()
        {
            ShowVisible(_transferOptions, false);
        }

        public void UpdateInsurancePayerOptions()
        {
            ShowVisible(_insurancePayers, false);
        }

        public void ClearClaimTransactionFields()
        {
            // SelectedIndex -1 leaves each list with no choice. Event_PostItem then treats the
            // missing type as nothing to post.
            _general.TransactionTypes.SelectedIndex = -1;
            _general.TransactionAmount.Text = string.Empty;
            _general.AdjustmentCodes.SelectedIndex = -1;
            _general.TransferOptions.SelectedIndex = -1;
            _general.InsurancePayers.SelectedIndex = -1;
            _general.ChangeStatusReasons1.SelectedIndex = -1;
            _general.ChangeStatusReasons2.SelectedIndex = -1;
            _general.TransactionNotes.Text = string.Empty;
        }

        /// <summary>
        /// Adds the transactions that the ERA's business rules worked out for the claim (and the
        /// assignment to the next payer, when there is one), as unsaved rows.
        /// </summary>
        public void AddClaimTransactions(int claimID, EOBInfo eob, List<PaymentClaimTransactionValues> claimTransactions,
            string nextPayerAction, string nextPayerActionReason, int precedence, int insurancePolicyID, string insurancePlanName,
            bool reversing, bool crossover, bool denial, DataTable paymentClaims)
        {
            DataView view = _transactions.DataSource as DataView;
            // Results for a claim other than the one shown are ignored, as they are when no view
            // is bound.
            if (view == null || claimID != ClaimID) return;

            // The rules work out all of the claim's transactions for the payment each time they
            // run: those of their last run go.
            for (int i = view.Count - 1; i >= 0; i--)
            {
                if (IsNew(view[i]) && Convert.ToString(view[i]["ClaimID"]) == claimID.ToString())
                {
                    view[i].Delete();
                }
            }
            foreach (PaymentClaimTransactionValues values in claimTransactions)
            {
                // A reversal posts each amount negated; for example, an adjustment of 40.00
                // becomes -40.00.
                DataRowView row = NewTransaction(view, values.ClaimTransactionTypeCode, reversing ? -values.Amount : values.Amount);
                Set(row, "AdjustmentCode", values.AdjustmentReasonCode);
                // Only insurance payments whose EOB names a policy (id above 0) carry the payer;
                // other rows keep the columns NewTransaction left.
                if (PaymentSource == PaymentSource.Insurance && eob != null && eob.InsurancePolicyID > 0)
                {
                    // An insurance payment's transactions are from the EOB's payer.
                    Set(row, "Type", "I");
                    Set(row, "Precedence", eob.Stage);
                    Set(row, "InsurancePolicyID", eob.InsurancePolicyID);
                }
                row.EndEdit();
            }
            // The assignment to the next payer is a separate "ASN" row with amount 0. Its Type
            // holds the action, its Notes the reason, and a policy id is set only when it is above
            // 0.
            if (!string.IsNullOrEmpty(nextPayerAction))
            {
                DataRowView assignment = NewTransaction(view, "ASN", 0);
                Set(assignment, "Type", nextPayerAction);
                Set(assignment, "Precedence", precedence);
                Set(assignment, "PlanName", insurancePlanName);
                if (insurancePolicyID > 0)
                {
                    Set(assignment, "InsurancePolicyID", insurancePolicyID);
                }
                Set(assignment, "Notes", nextPayerActionReason);
                assignment.EndEdit();
            }
            // Raised once for the whole batch, after every row has been ended.
            Raise(ClaimTransactionPosted);
        }

        /// <summary>
        /// Takes out the unsaved transactions of an encounter removed from the payment.
        /// </summary>
        public void RemoveEncounterTransactions(int encounterID)
        {
            DataView view = _transactions.DataSource as DataView;
            // Views without an EncounterID column are left untouched.
            if (view == null || !view.Table.Columns.Contains("EncounterID")) return;
            for (int i = view.Count - 1; i >= 0; i--)
            {
                if (IsNew(view[i]) && Convert.ToString(view[i]["EncounterID"]) == encounterID.ToString())
                {
                    view[i].Delete();
                }
            }
        }

        private void Event_PostItem(object sender, EventArgs e)
        {
            DataView view = _transactions.DataSource as DataView;
            DataRowView type = _general.TransactionTypes.SelectedItem as DataRowView;
            if (view == null || type == null)
            {
                MessageBox.Show(this, "Please choose the kind of transaction to post.", "Post", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // An empty amount posts 0. A leading "$" is dropped before parsing, so "$12.50" posts
            // 12.50, and "12,5x" is refused.
            decimal amount = 0;
            if (_general.TransactionAmount.Text.Trim().Length > 0
                && !decimal.TryParse(_general.TransactionAmount.Text.Trim().TrimStart('$'), out amount))
            {
                MessageBox.Show(this, "Please enter the amount as a number.", "Post", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // A posting date on or before the closing date is refused. With the books closed
            // through the 31st, a posting dated the 31st is blocked and the 1st is allowed.
            if (ClosingDate != null && ClosingDate.isSet && PaymentPostingDate.Date <= ClosingDate.Date.Date)
            {
                MessageBox.Show(this, "The posting date falls in a period whose books are closed.", "Post", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The type's ClaimTransactionTypeCode is used when the column exists and holds text;
            // otherwise TypeCode is the code.
            string code = type.Row.Table.Columns.Contains("ClaimTransactionTypeCode") && Convert.ToString(type["ClaimTransactionTypeCode"]).Length > 0
                ? Convert.ToString(type["ClaimTransactionTypeCode"])
                : Convert.ToString(type["TypeCode"]);
            DataRowView row = NewTransaction(view, code, amount);
            Set(row, "AdjustmentCode", _general.AdjustmentCodes.SelectedValue);
            // A chosen transfer option wins over a chosen insurance payer; with neither chosen,
            // the payer columns stay as NewTransaction set them.
            DataRowView payer = (_general.TransferOptions.SelectedItem ?? _general.InsurancePayers.SelectedItem) as DataRowView;
            if (payer != null)
            {
                Set(row, "Type", payer["Type"]);
                Set(row, "Precedence", payer["Precedence"]);
                Set(row, "InsurancePolicyID", payer["InsPolicyID"]);
            }
            Set(row, "Notes", _general.TransactionNotes.Text);
            row.EndEdit();

            Raise(ClaimTransactionPosted);
            // Only a PAY posting, in any letter case, asks the owner to clear the paid amount,
            // after the posted event.
            if (string.Equals(code, "PAY", StringComparison.OrdinalIgnoreCase))
            {
                Raise(ClearPaidAmount);
            }
            // The fields are cleared only after a successful post, so a refused post keeps what
            // was typed.
            ClearClaimTransactionFields();
        }

        /// <summary>
        /// The Delete key takes out the chosen transaction, if it is not saved yet.
        /// </summary>
        private void Event_RemoveItem(object sender, EventArgs e)
        {
            DataRowView current = _transactions.Current as DataRowView;
            // Saved rows are never removed here, and nothing is raised for them.
            if (current == null || !IsNew(current)) return;
            current.Delete();
            Raise(ClaimTransactionRemoved);
        }

        /// <summary>
        /// Every posted row, whether manual or from the ERA, is built here. Columns missing from
        /// the view's table are skipped by Set, so narrower transaction tables still work.
        /// </summary>
        private DataRowView NewTransaction(DataView view, string typeCode, decimal amount)
        {
            // AddNew leaves the row detached until EndEdit, which is why IsNew also accepts
            // Detached and why callers end the edit after filling it.
            DataRowView row = view.AddNew();
            if (view.Table.Columns.Contains("RID"))
            {
                object max = view.Table.Compute("MAX(RID)", string.Empty);
                // RID is one more than the table's largest. An empty table gives DBNull and so 1,
                // and a maximum of 7 gives 8.
                row["RID"] = max == DBNull.Value ? 1 : Convert.ToInt32(max) + 1;
            }
            Set(row, "ClaimTransactionTypeCode", typeCode);
            Set(row, "Amount", amount);
            Set(row, "ClaimID", ClaimID);
            Set(row, "EncounterID", EncounterID);
            // The transaction list reads 0 as a payment not saved yet (its new id is negative).
            Set(row, "PaymentID", Math.Max(PaymentID, 0));
            Set(row, "PostingDate", PaymentPostingDate);
            Set(row, "IsPosted", false);
            Set(row, "IsNew", true);
            return row;
        }

        private static bool IsNew(DataRowView row)
        {
            // Added and Detached rows are the unsaved ones; Unchanged and Modified rows come from
            // the database and are kept.
            return row.Row.RowState == DataRowState.Added || row.Row.RowState == DataRowState.Detached;
        }

        private static void Set(DataRowView row, string column, object value)
        {
            if (row.Row.Table.Columns.Contains(column))
            {
                // A null value is stored as DBNull, because DataRow columns do not take null.
                row[column] = value ?? DBNull.Value;
            }
        }

        private static void ShowVisible(DataView view, bool showAll)
        {
            // Views without a Visible column are shown unfiltered.
            if (view == null || !view.Table.Columns.Contains("Visible")) return;
            // showAll removes the filter; otherwise only rows whose Visible is true remain. When
            // the view has a SortOrder column, the list is also ordered by it.
            view.RowFilter = showAll ? string.Empty : "Visible = true";
            if (view.Table.Columns.Contains("SortOrder"))
            {
                view.Sort = "SortOrder";
            }
        }

        /// <summary>
        /// Fills the list; with no column named, its text is the first text column and its value
        /// the first column.
        /// </summary>
        private static void SetList(ComboBox list, DataView items, string textColumn, string valueColumn)
        {
            if (items == null) return;
            if (textColumn == null || !items.Table.Columns.Contains(textColumn))
            {
                // The fallback text column is the first string column, and failing that the first
                // column.
                textColumn = items.Table.Columns[0].ColumnName;
                foreach (DataColumn column in items.Table.Columns)
                {
                    if (column.DataType == typeof(string))
                    {
                        textColumn = column.ColumnName;
                        break;
                    }
                }
            }
            if (valueColumn == null || !items.Table.Columns.Contains(valueColumn))
            {
                // The fallback value column is the first column; a list filled with no column
                // names gets both fallbacks.
                valueColumn = items.Table.Columns[0].ColumnName;
            }
            list.DisplayMember = textColumn;
            list.ValueMember = valueColumn;
            list.DataSource = items;
            // Binding a DataSource selects its first item, so the selection is reset to leave the
            // list empty until the user chooses.
            list.SelectedIndex = -1;
        }

        private void Raise(EventHandler handler)
        {
            // A null handler means no listeners, so raising does nothing.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
