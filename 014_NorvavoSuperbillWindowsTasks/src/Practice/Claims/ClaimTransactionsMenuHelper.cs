/*
 * Builds and drives the right-click menu of claim transaction actions for the claim transaction
 * pane. A DataTable holds one row per action, with a flag per selection mode, requirement flags, a
 * shortcut and a visibility flag. The constructor fills the table and then builds one menu item
 * per row, with each item's Tag pointing at its row. Callers then run UpdateActionsContextMenu
 * whenever the selection changes, which enables items from the row flags and the selection state.
 * Clicking an item sends its text to the transaction pane, the timely filing task or the paper
 * printing flow in PrintClaim.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Creates the context menu of claim transaction actions shown on the transaction pane.
    /// Creation of the context menu is hard coded. The clicked action is passed on to the transaction pane.
    /// </summary>
    public class ClaimTransactionsMenuHelper : IDisposable
    {
        #region Constants
        /// <summary>
        /// The four mode names are both column names in the setup table and the values
        /// UpdateActionsContextMenu picks between, so each must match a column added in
        /// CreateActionsContextMenuSetup.
        /// </summary>
        private const string SETTLED_MODE = "SettledMode";
        private const string SETTLED_MODE_BULK = "SettledModeBulk";
        private const string NORMAL_MODE = "NormalMode";
        private const string NORMAL_MODE_BULK = "NormalModeBulk";
        /// <summary>
        /// Requirement columns: a true value disables the item when completed claims are selected,
        /// or when no claim in a no-response, pending or denied state is selected.
        /// </summary>
        private const string REQ_NO_COMPLETED_SELECTED = "ReqNoCompleted";
        private const string REQ_NO_RESPONSE_OR_PENDING = "ReqNoRespOrPending";
        private const string VISIBLE_MODE = "VisbleMode";
        /// <summary>
        /// The action names below double as menu item text, and the click and update logic compares
        /// against them, so changing one renames the item and alters that matching.
        /// </summary>
        private const string _PrintClaim = "Print paper claim";
        private const string _Uncollectible = "Uncollectible"; //KMBPLATFORM-786: Define a new action to declare a claim or service as uncollectible
        private const string _Collectible = "Collectible";
        private const string _TransferBalance = "Transfer Balance";
        private const string _SetFollowupDate = "Set Follow-up Date";
        private const string _Settle = "Settle";
        private const string _TimelyFilingReport = "Proof of Timely Filing";
        #endregion

        #region Fields

        private int _practiceID;

        private ClaimDetailTask _claimDetailTask;

        private ClaimTransactionPanePlugin TransactionPanePlugin;

        /// <summary>
        /// Always read through the plugin, so it returns whatever transaction control the plugin
        /// holds at the time of the call.
        /// </summary>
        private ClaimBrowserTransactionPane TransactionControl => TransactionPanePlugin.TransactionControl;

        private ContextMenuStrip _actionsContextMenu = new ContextMenuStrip();
        /// <summary>
        /// Setup table whose rows become menu items in row order; each item's Tag refers back to
        /// its row.
        /// </summary>
        private DataTable _actionsContextMenuSetup;

        #endregion

        #region Constructors

        public ClaimTransactionsMenuHelper(ClaimTransactionPanePlugin transactionPanePlugin, int practiceID, ClaimDetailTask parentTask)
        {
            _claimDetailTask = parentTask;
            TransactionPanePlugin = transactionPanePlugin;

            // The setup table must exist before the menu is built, because
            // CreateActionsContextMenu iterates its rows.
            CreateActionsContextMenuSetup();
            CreateActionsContextMenu();
            _practiceID = practiceID;
        }

        #endregion


        #region IDisposable Members

        /// <summary>
        /// Implement IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up resources.
        /// </summary>
        /// <param name="disposing">Flag indicating whether Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes whichever menu the field holds at that moment, including one assigned
                // through the ActionsContextMenu setter.
                _actionsContextMenu.Dispose();
            }
        }

        #endregion


        public ContextMenuStrip ActionsContextMenu
        {
            get
            {
                return (_actionsContextMenu);
            }
            set
            {
                _actionsContextMenu = value;
            }
        }
        /// <summary>
        /// DataTable containing the setup of the ActionsContextMenu, by row
        /// </summary>
        public DataTable CreateActionsContextMenuSetup()
        {
            // Each call replaces the table, so CreateActionsContextMenu has to run again
            // afterwards for the item Tags to point at the new rows.
            _actionsContextMenuSetup = new DataTable();

            _actionsContextMenuSetup.Columns.Add("Name", typeof(string));
            _actionsContextMenuSetup.Columns.Add(NORMAL_MODE, typeof(bool));
            _actionsContextMenuSetup.Columns.Add(NORMAL_MODE_BULK, typeof(bool));
            _actionsContextMenuSetup.Columns.Add(SETTLED_MODE, typeof(bool));
            _actionsContextMenuSetup.Columns.Add(SETTLED_MODE_BULK, typeof(bool));
            // The two requirement columns default to false and the visible column defaults to
            // true, so rows only set them when they differ; the four mode columns have no default
            // and are always set by CreateContextMenuRow.
            _actionsContextMenuSetup.Columns.Add(REQ_NO_COMPLETED_SELECTED, typeof(bool)).DefaultValue = false;
            _actionsContextMenuSetup.Columns.Add(REQ_NO_RESPONSE_OR_PENDING, typeof(bool)).DefaultValue = false;

            _actionsContextMenuSetup.Columns.Add("ShortcutKeys", typeof(Keys));
            _actionsContextMenuSetup.Columns.Add(VISIBLE_MODE, typeof(bool)).DefaultValue = true;


            /* Add these rows to the data table
            * Row Label                     | NormalMode     | NormalModeBulk    | SettledMode     | SettledModeBulk     | shortcut
            *                               |  (1 claim)     |  (multiple claims)|  (1 claim)      | (multipe claims)    | 
            * ---------------------------------------------------------------------------------------------------------------------
            *  Print Paper                  |      True      |       False       |      False      |     False           |  Ctrl+F      
            *  Rebill                       |      True      |       True        |      False      |     False           |  Ctrl+R     
            *  Transfer Balance             |      True      |       True        |      False      |     False           |  Ctrl+T     
            *  Patient Resposibility        |      True      |       False       |      False      |     False           |  Ctrl+Shft+T
            *  Uncollectible                |      True      |       True        |      False      |     False           | Ctrl+U     Defined for KMB customers having special permissions only.
            *  Collectible                  |      False     |       True        |      False      |     False           | Ctrl+K     
            *  Note                         |      True      |       True        |      False      |     False           |  Ctrl+N     
            *  Settle                       |      True      |       True        |      False      |     False           |  Ctrl+S     
            *  ---------------------------------------------------------------------------------------------------------------------
            *  Void                         |      True      |       True        |      False      |     False           |  Ctrl+O     
            *  Reopen                       |      False     |       False       |      True       |     True            |  Ctrl+Shft+R
            *  ---------------------------------------------------------------------------------------------------------------------
            *  Apply Payment                |      True      |       False       |      False      |     False           |  Ctrl+Shft+A   
            *  Adjustment                   |      True      |       False       |      False      |     False           |  Ctrl+J   
            *  Apply Payment and Adj        |      True      |       False       |      False      |     False           |  Ctrl+Shft+J   
            *  ---------------------------------------------------------------------------------------------------------------------
            * Set Follow Up date            |      True      |        True       |      False      |     False           |  Ctrl+Shft+F    
            * Timely Filing Reason          |      False     |       False       |      False      |     False           |  Ctrl+Shft+P    
            */


            //Create this table as the "setup" for the options in the ActionsContextMenu. The transactionControl sets various columns to on/off state depending on the header
            // Note that for bulk mode, the "Visible" must be set to ON for the relevant options
            // It will be ON for all so no row on the table is required for visible



            DataRow currentDataRow;
            // Row order here is menu order. Rows left at defaults are enabled only for a single
            // unsettled claim.
            CreateContextMenuRow(_actionsContextMenuSetup, _PrintClaim, (Keys.F | Keys.Control));

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, "Rebill", (Keys.R | Keys.Control));
            currentDataRow[NORMAL_MODE_BULK] = true;

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _TransferBalance, (Keys.T | Keys.Control));
            currentDataRow[NORMAL_MODE_BULK] = true;

            CreateContextMenuRow(_actionsContextMenuSetup, "Transfer Partial Balance to Patient Responsibility", (Keys.T | Keys.Shift | Keys.Control));

            // The Uncollectible and Collectible rows exist only when the customer check and the
            // feature flag both pass; otherwise the menu has no such items and their special cases
            // in UpdateActionsContextMenu never match.
            if (CustomerSettingsController.IsKMBCustomer && CustomerSettingsController.IsFeatureEnabled("dark-feature.kmb.uncollectible-claims"))
            {
                currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _Uncollectible, (Keys.U | Keys.Control)); //KMBPLATFORM-1634 changes to change the permission according to new AG
                currentDataRow[NORMAL_MODE_BULK] = true;
                currentDataRow[REQ_NO_COMPLETED_SELECTED] = true;
                // Collectible is turned off for a single claim and on for bulk, but
                // UpdateActionsContextMenu may still enable it when only collectible claims are
                // selected.
                currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _Collectible, (Keys.K | Keys.Control)); //KMBPLATFORM-788: Move a claim out of being uncollectible.
                currentDataRow[NORMAL_MODE_BULK] = true;
                currentDataRow[NORMAL_MODE] = false;
                currentDataRow[REQ_NO_COMPLETED_SELECTED] = true;
            }

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, "Note", (Keys.N | Keys.Control));
            currentDataRow[NORMAL_MODE_BULK] = true;

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _Settle, (Keys.S | Keys.Control));
            currentDataRow[NORMAL_MODE_BULK] = true;
            currentDataRow[REQ_NO_COMPLETED_SELECTED] = true;

            // Reopen is the only action enabled in the settled modes and is disabled for an
            // unsettled claim.
            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, "Reopen", (Keys.R | Keys.Control | Keys.Shift));
            currentDataRow[NORMAL_MODE] = false;
            currentDataRow[SETTLED_MODE] = true;
            currentDataRow[SETTLED_MODE_BULK] = true;

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, "Void", (Keys.O | Keys.Control));
            currentDataRow[NORMAL_MODE_BULK] = true;


            CreateContextMenuRow(_actionsContextMenuSetup, "Apply Payment", (Keys.A | Keys.Control | Keys.Shift));
            CreateContextMenuRow(_actionsContextMenuSetup, "Adjustment", (Keys.J | Keys.Control));
            CreateContextMenuRow(_actionsContextMenuSetup, "Apply Payment And Adjust", (Keys.J | Keys.Control | Keys.Shift));

            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _SetFollowupDate, (Keys.F | Keys.Control | Keys.Shift));
            currentDataRow[NORMAL_MODE_BULK] = true;
            currentDataRow[REQ_NO_RESPONSE_OR_PENDING] = true;
            // Proof of Timely Filing is disabled in every mode and built hidden; it is reached by
            // shortcut or after AddDropdownEntryToTimelyFilingMenuAction gives it tracking number
            // entries.
            currentDataRow = CreateContextMenuRow(_actionsContextMenuSetup, _TimelyFilingReport, (Keys.P | Keys.Control | Keys.Shift));
            currentDataRow[NORMAL_MODE] = false;
            currentDataRow[VISIBLE_MODE] = false;

            return (_actionsContextMenuSetup);
        }

        /// <summary>
        /// Creates a row in the context menu Data Table using the standard defaults.
        /// </summary>
        /// <param name="actionsContextMenuSetup">Actions context menu setup.</param>
        /// <param name="name">Name.</param>
        /// <param name="shortcutKeys">Shortcut keys.</param>
        private DataRow CreateContextMenuRow(DataTable actionsContextMenuSetup, string name, Keys shortcutKeys)
        {
            // Every row starts enabled only in NormalMode, so callers change just the flags that
            // differ from that.
            DataRow row = actionsContextMenuSetup.NewRow();
            row["Name"] = name;
            row[NORMAL_MODE] = true;
            row[NORMAL_MODE_BULK] = false;
            row[SETTLED_MODE] = false;
            row[SETTLED_MODE_BULK] = false;
            row["ShortcutKeys"] = shortcutKeys;
            actionsContextMenuSetup.Rows.Add(row);

            return(row);
        }

        /// <summary>
        /// Returns whether at least one action was left enabled. The steps run in a set order: mode
        /// column, then requirement columns, then the collectible overrides, and each later step
        /// can undo an earlier one.
        /// </summary>
        public bool UpdateActionsContextMenu(int numRows, bool _completedSelected, bool _noResponseSelected, bool _pendingSelected, bool assignedToPatient, bool _printPermission, bool _deniedSelected, bool _unCollectibleSelected,bool _collectibleSelected)
        {
            DataRow DR = null;
            string modeName = "";

            Boolean atleastOneEnabled = false;

            // Zero rows falls into the single-claim branch below, so items still follow the single
            // modes; only Print checks for an empty selection.
            bool rowsSelected = numRows > 0;
            // Example: 3 rows on an unsettled claim give NormalModeBulk, so Rebill, Transfer
            // Balance, Note, Settle, Void and Set Follow-up Date start enabled and Print Paper
            // does not.
            if (numRows > 1)
            {
                if (TransactionControl.SettledClaimMode)
                {
                    modeName = SETTLED_MODE_BULK;
                }
                else
                {
                    modeName = NORMAL_MODE_BULK;
                }
            }
            else
            {
                if (TransactionControl.SettledClaimMode)
                {
                    modeName = SETTLED_MODE;
                }
                else
                {
                    modeName = NORMAL_MODE;
                }
            }

            foreach (ToolStripMenuItem MenuItem in _actionsContextMenu.Items)
            {
                // Items without a setup row in the Tag are left untouched and do not count toward
                // the return value.
                DR = MenuItem.Tag as DataRow;
                if (DR != null)
                {
                    MenuItem.Enabled = Convert.ToBoolean(DR[modeName]);

                    //No response/pending/denied options have setup columns that can be used.
                    if (_completedSelected && Convert.ToBoolean(DR[REQ_NO_COMPLETED_SELECTED]))
                    {
                        MenuItem.Enabled = false;
                    }
                    // Set Follow-up Date is the only row with this flag. It stays enabled only if
                    // the selection has a no-response, pending or denied claim.
                    if ((!_noResponseSelected && !_pendingSelected && !_deniedSelected) && Convert.ToBoolean(DR[REQ_NO_RESPONSE_OR_PENDING]))
                    {
                        MenuItem.Enabled = false;
                    }
                    // When completed claims are selected these overrides are skipped, so the
                    // earlier requirement check keeps Uncollectible disabled. Otherwise: a mixed
                    // collectible and uncollectible selection disables it; only uncollectible
                    // claims enable it whatever the mode gave; only collectible claims disable it;
                    // neither leaves the mode result.
                    if (MenuItem.Text == _Uncollectible && !_completedSelected)
                    {
                        // 1. Both Collectible and uncollectible are selected
                        if ((_unCollectibleSelected && _collectibleSelected) != false)
                        {
                            MenuItem.Enabled = false;
                        }
                        else if (_unCollectibleSelected && !_collectibleSelected)
                        {
                            MenuItem.Enabled = true;
                        }
                        else if (!_unCollectibleSelected)  
                        {
                            // 2. Only Collechitble is selected
                            if (_collectibleSelected)
                            {
                                MenuItem.Enabled = false;
                            }



                        }


                    }
                    //KMBPLATFORM-1439 Set the claims uncollectible using grid options on multiple tab.
                    if (MenuItem.Text == _Collectible && !_completedSelected)
                    {
                        if ((_unCollectibleSelected && _collectibleSelected) != false)
                        {
                            MenuItem.Enabled = false;
                        }
                        else if (_unCollectibleSelected && !_collectibleSelected)
                        {
                            MenuItem.Enabled = false;
                        }
                        else if (!_unCollectibleSelected)
                        {
                            
                            if (_collectibleSelected)
                            {
                                MenuItem.Enabled = true;
                            }
                           
                           
                            
                        }

                    }

                    // Checked before the Print Paper override below, so that override never
                    // changes the returned value.
                    if (MenuItem.Enabled)
                    {
                        atleastOneEnabled = true;
                    }
                }
            }

            // The Print Claim Action requires special logic, for context menu only.
            UpdateContextMenuItem(_PrintClaim, item =>
            {
                item.Enabled = rowsSelected && !assignedToPatient && _printPermission;
            });

            return atleastOneEnabled;
        }

        /// <summary>
        /// Creates the actions context menu from the setup (should be called after the data table is populated)
        /// </summary>
        public void CreateActionsContextMenu()
        {
            // Clearing first lets the menu be rebuilt from a new setup table without duplicate
            // items.
            _actionsContextMenu.Items.Clear();
            foreach (DataRow DR in _actionsContextMenuSetup.Rows)
            {
                ToolStripMenuItem contextMenuItem = new ToolStripMenuItem(DR["Name"].ToString());
                contextMenuItem.Click += new EventHandler(Event_ActionsContextMenu_Click);
                contextMenuItem.Tag = DR;
                // The cast works because the ShortcutKeys column is typed as Keys and every row
                // sets it.
                contextMenuItem.ShortcutKeys = (Keys)DR["ShortcutKeys"];
                if (!(Boolean)DR[VISIBLE_MODE])
                {
                    contextMenuItem.Visible = false;
                }
                _actionsContextMenu.Items.Add(contextMenuItem);
            }
        }

        /// <summary>
        /// Searches from the last item backwards and updates only the first match it meets, so the
        /// later item wins if two share a text; no match does nothing.
        /// </summary>
        public void UpdateContextMenuItem(String item, Action<ToolStripItem> updateAction)
        {
            for (int i = _actionsContextMenu.Items.Count - 1; i >= 0; i--)
            {
                if (_actionsContextMenu.Items[i].Text == item)
                {
                    updateAction.Invoke(_actionsContextMenu.Items[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the timely filing item's entries with one per tracking number. Because the
        /// item's own click handler is removed, choosing it no longer opens the task directly; each
        /// entry opens it for its own tracking number. Only the first item with that text is
        /// changed.
        /// </summary>
        public void AddDropdownEntryToTimelyFilingMenuAction(List<string> trackingNumbers)
        {
            foreach (ToolStripMenuItem menuItem in _actionsContextMenu.Items)
            {
                if (menuItem.Text == _TimelyFilingReport)
                {
                    // Removing a newly created delegate works because delegates for the same
                    // method and target compare equal. Removing it again on a later call has no
                    // effect.
                    menuItem.Click -= new EventHandler(Event_ActionsContextMenu_Click);

                    // Cleared so repeated calls replace the tracking number list instead of adding
                    // to it.
                    menuItem.DropDownItems.Clear();

                    foreach (string trackingNumber in trackingNumbers)
                    {
                        menuItem.DropDownItems.Add(trackingNumber, null, Event_TimelyFilingTrackingNumberContextMenu_Click);
                    }

                    break;
                }
            }
        }


        /// <summary>
        /// Execute a claim transaction. The transaction is determined by the name of the menu item that is clicked on. The action is then passed over to the transaction
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void Event_ActionsContextMenu_Click(object sender, EventArgs e)
        {
            string currentMenuItemText = ((ToolStripMenuItem)sender).Text;

            // Bulk Transfer Balance stops here when the plugin reports it cannot run on the
            // current selection; single-claim transfers skip this check.
            if (TransactionPanePlugin._currentSelectedRows.Count > 1
                && currentMenuItemText == _TransferBalance
                && !TransactionPanePlugin.CanPerformBulkActionOnTransferBalance())
            {
                return;
            }

            // Branch order matters: the three named actions are tested first, every other
            // non-print action goes to the generic transaction control, and Print Paper is handled
            // last.
            if (currentMenuItemText == _TimelyFilingReport)
            {
                _claimDetailTask.ShowTimelyFilingTask();
            }
            else if (currentMenuItemText == _Uncollectible)
            {
                // Both Uncollectible and Collectible use the same control, with the item text
                // telling it which direction to apply.
                TransactionControl.DisplayUnCollectibleTransactionControl(currentMenuItemText);
                TransactionPanePlugin.ShowTransactionWindow = true;
            }
            else if (currentMenuItemText == _Collectible)
            {
                TransactionControl.DisplayUnCollectibleTransactionControl(currentMenuItemText);
                TransactionPanePlugin.ShowTransactionWindow = true;
            }
            else if (currentMenuItemText != _PrintClaim)
            {
                TransactionControl.DisplayTransactionControl(currentMenuItemText);
                TransactionPanePlugin.ShowTransactionWindow = true;
                // Settle is shown first, then gets the pane's uncollectible adjustment code as its
                // default settlement code when one exists; an empty or null code leaves the
                // defaults alone.
                if (currentMenuItemText == _Settle)
                {
                    string claimAdjustmentCode = TransactionPanePlugin.GetUnCollectibleClaimAdjustmentCode();
                    if (!string.IsNullOrEmpty(claimAdjustmentCode))
                    {
                        TransactionControl.SetSettlementCodesDefault(claimAdjustmentCode);
                    }
                }
            }
            else if (currentMenuItemText == _PrintClaim)
            {
                PrintClaim();
            }
        }

        private void Event_TimelyFilingTrackingNumberContextMenu_Click(object sender, EventArgs e)
        {
            string trackingNumber = ((ToolStripMenuItem)sender).Text;

            _claimDetailTask.ShowTimelyFilingTask(trackingNumber);
        }

        /// <summary>
        ///Launch Transaction Window. Called form the transaction clicked event with a context menu and from bulk printing.
        /// </summary>
        public void Event_Action_Click(Control button)
        {
            // Counts every item whose text is not "-", hidden items included.
            int sepCounter = 0;
            int cmVertOffset = 0;
            foreach (ToolStripMenuItem MenuItem in _actionsContextMenu.Items)
            {
                if (MenuItem.Text != "-")
                    sepCounter++;
            }
            // Moves the menu up 21 pixels per item so it opens above the button. Example: 13 items
            // give an offset of 273, so the menu appears 273 pixels above the button's top edge.
            cmVertOffset = 21 * sepCounter;
            _actionsContextMenu.Show(button, new Point(0, -cmVertOffset));
        }


        /// <summary>
        /// Prints paper claims for the pane's selected claims as a server-side batch. Only a Yes
        /// from the user after printing confirms the batch; a No denies it. Any exception is
        /// reported, and the cursor is reset in all cases.
        /// </summary>
        private void PrintClaim()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker billBroker = BrokerFactory.GetBillBroker();

                // Claim data is refreshed before the batch is prepared, so the batch uses the
                // current selection.
                TransactionPanePlugin.RefreshClaimInformation();

                int batchID = -1;
                UpdateServiceResponse serviceResponse = billBroker.PrepareBillPrintingBatch(TransactionPanePlugin.PracticeID, TransactionPanePlugin.SelectedClaims);
                if (!serviceResponse.Success)
                {
                    // A failed preparation is reported and printing stops before any batch ID is
                    // used.
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "", false);
                    return;
                }
                batchID = serviceResponse.GeneratedID;

                QueryServiceResponse queryServiceResponse = billBroker.GetDistinctPrintingFormsByBatch(batchID);
                
                DataTable printingDetailsResponse = queryServiceResponse.Data.Tables["PrintingFormDetails"];
                // The controller loads the batch's form definitions before any dialog, since both
                // printing paths below use it.
                PrintingFormController printingFormController = new PrintingFormController(BusinessRuleFormType.Claim, TransactionControl);
                printingFormController.LoadFormDefinitions(batchID);

                // With background printing on for the practice, a dialog built from the practice's
                // first encounter option row and the first form's ID in column 0 replaces the
                // printer reminder. It is skipped when the batch has no forms.
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.background-printing"))
                {
                    if (printingDetailsResponse.Rows.Count > 0)
                    {
                        string printMessage = string.Empty;
                        DataSet printSettings = BrokerFactory.GetEncounterBroker().GetEncounterOption(_practiceID).Data;
                        if (printingDetailsResponse.Rows.Count == 1)
                        {
                            // A single form shows its description with " with background" removed;
                            // two or more forms share one generic message.
                            printMessage = Convert.ToString(printingDetailsResponse.Rows[0]["Description"]).Replace(" with background", "");
                        }
                        else
                        {
                            printMessage = "Multiple claim formats are selected";
                        }

                        // The controller is passed by reference, so the dialog can replace the one
                        // used for printing below; any result but OK stops printing.
                        if (DialogResult.OK != CheckboxDialogControl.ShowDialogPrintClaims(printSettings.Tables[0].Rows[0], ref printingFormController, printMessage, (int)printingDetailsResponse.Rows[0][0]))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Without background printing, the load-paper reminder appears only when the
                    // batch has exactly one form; two or more forms print with no prompt.
                    if (printingDetailsResponse.Rows.Count == 1)
                    {
                        DataRow rowPrintingFormDetails = printingDetailsResponse.Rows[0];
                        string printingFormDescription = Convert.ToString(rowPrintingFormDetails["Description"]);
                        DialogResult diaResult = MessageBox.Show("Please ensure " + printingFormDescription + " is loaded into your printer.", "Attention", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                        if (diaResult != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }

                // False means printing was cancelled; the method then returns without asking about
                // the result or changing the batch.
                bool printSuccess = printingFormController.PrintDocumentBatch(batchID, _practiceID, "");

                if (!printSuccess) // Printing process cancelled
                {
                    return;
                }

                // The active form's title is used as the caption, or an empty caption when no form
                // is active.
                DialogResult result = MessageBox.Show("The printing is complete. Has the form printed correctly?", Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.Yes == result)
                {
                    // After confirming, claim data is refreshed before the plugin is told that a
                    // transaction was applied.
                    billBroker.ConfirmBillPrintingBatch(batchID);
                    TransactionPanePlugin.RefreshClaimInformation();
                    TransactionPanePlugin.TransactionApplied();
                }
                else  // Print Failed
                {
                    billBroker.DenyBillPrintingBatch(batchID);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("There was an error printing claims", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
