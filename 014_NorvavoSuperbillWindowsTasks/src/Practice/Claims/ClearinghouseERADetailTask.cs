/*
 * Loads one electronic remittance advice (a clearinghouse response) into a detail control and
 * carries out the actions that control raises. The constructor reads the report ID and practice
 * scope, fetches the payment-restriction flags, builds the control, wires its events in Init and
 * loads the report DataSet in BindData. It then reads row 0 of the report table to pick the
 * payment button caption. The handlers call broker services to save comments, mark the ERA
 * reviewed, export its raw text, and copy or move it to another practice. They also open child
 * tasks for payments, encounters and claims, and modal children keep this task Blocked until their
 * result handler runs.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [HelpTopicId("258")]
    [TaskName("Clearinghouse ERA Detail")]
    public class ClearinghouseERADetailTask : BaseTaskController
    {
        private const String EDIT_BLOCK_MESSAGE = "Please close the ERA Process Payment window before returning.";
        private const string RECEIVE_PAYMENT_TASK = "Receive Payment New";
        /// <summary>
        /// {0} is the source practice name and {1} the destination, both looked up by ID in the
        /// control's practice table.
        /// </summary>
        private const string MOVE_ERA_CONFIRMATION = "The ERA you selected will be moved from {0} to {1}.  Are you sure you want to continue?";
        private const string COPY_ERA_CONFIRMATION = "The ERA you selected will be copied from {0} to {1}.  Are you sure you want to continue?";
        /// <summary>
        /// {0} is the destination practice name; shown with a warning icon instead of the plain
        /// copy confirmation.
        /// </summary>
        private const string COPY_ERA_EXISTS = "WARNING:  The ERA you selected already exists for {0}.  Are you sure you want to continue?";
        /// <summary>
        /// {0} receives the verb "copy" or "move" from the handler that detected the matching
        /// practice IDs.
        /// </summary>
        private const string COPY_MOVE_DESTINATION_SAME = "Sorry, the source and destination to {0} the ERA are the same, no changes were made.";
        private const string NO_SELECT_PRACTICE_RIGHT = "Sorry, you do not have the permissions to select a practice.";
        /// <summary>
        /// Shown by Detail_PostPayment when the restriction flag is set; if the box returns OK,
        /// posting stops there.
        /// </summary>
        private const string ERA_RESTRICT_PAYMENT_POSTING = "ERA payment posting is currently disabled for this Change Healthcare remit file. Action is needed from you to update the ERA enrollment for this insurance to continue receiving ERAs. Please click on the Help button to be directed to the TriZetto Migration page for further instructions."; 
        /// <summary>
        /// Table names inside the DataSet returned by GetClearinghouseResponseDetail; the
        /// UserPracticeList name is also the parameter key under which the practice table is handed
        /// to the Practice Selector task.
        /// </summary>
        private const String _ClearinghouseReportTable = "ClearinghouseResponse";
        private const String _UserPracticeListTable = "UserPracticeList";
        private const String _AdjustmentReasonTable = "AdjustmentReason";
        private const String _RemittanceRemarksTable = "RemittanceRemarks";
        private const String Message_ReviewConfirm = "Are you sure you want to mark this entry as reviewed?";
        private const String Message_EncounterDoesNotExist = "Sorry, the encounter you selected does not exist in the system.  It may have been deleted.";
        private const String Message_ClaimDoesNotExist = "Sorry, the claim you selected does not exist in the system.  It may have been deleted.";

        /// <summary>
        /// Also stored in the base ContentControl and _control, so the base controller and this
        /// class share one instance.
        /// </summary>
        private ClearinghouseERADetailControl _detail;

        private DataSet _data;
        /// <summary>
        /// View over the ClearinghouseResponse table that is bound to the control.
        /// </summary>
        private DataView _dataDV;

        /// <summary>
        /// Taken from the control after its Data is set; its Current row is what OnUnload hands
        /// back to the caller.
        /// </summary>
        private CurrencyManager _dataBM;
        /// <summary>
        /// Assigned only when PracticeSpecific is true, otherwise it stays 0; the encounter and
        /// claim links return early in that case.
        /// </summary>
        private int _practiceID;
        private int _ClearinghouseReportId;
        /// <summary>
        /// Becomes true only after a successful comment save or review, and is reported to the
        /// caller on unload.
        /// </summary>
        private bool _result;
        /// <summary>
        /// Both flags are set by GetTrizettoERARestrictionOptionsForGivenERA and stay false when
        /// that lookup fails or returns no tables.
        /// </summary>
        private bool _isERARestrictedToPostPayment;
        private bool _isPayerRoutedToTrizetto;
        /// <summary>
        /// The default is always overwritten by the PracticeSpecific parameter in the constructor.
        /// </summary>
        private bool _practiceSpecific = true;

        /// <summary>
        /// The area that started the task; its clearinghouse report browser is refreshed after an
        /// ERA moves to another practice.
        /// </summary>
        private GenericAreaController _area;

        /// <summary>
        /// Chains to the main constructor first, so the report is fully loaded before the area is
        /// stored; only the move handler reads _area.
        /// </summary>
        public ClearinghouseERADetailTask(GeneralParameters parameters, GenericAreaController area)
            : this(parameters)
        {
            _area = area;
        }

        /// <summary>
        /// ClearinghouseReportID (int) and PracticeSpecific (bool) are unboxed directly, and
        /// PracticeID is read only for practice-specific use. The steps must run in order: the
        /// restriction flags are needed before the message info is loaded, the control must exist
        /// before Init wires it, and BindData must fill _data before row 0 is read.
        /// </summary>
        public ClearinghouseERADetailTask(GeneralParameters parameters)
        {
            _ClearinghouseReportId = (int)parameters["ClearinghouseReportID"];
            _practiceSpecific = (bool)parameters["PracticeSpecific"];
            if (_practiceSpecific)
            {
                _practiceID = (int)parameters["PracticeID"];
            }

            //Retrieve TriZetto restriction options for post payment for the given era
            GetTrizettoERARestrictionOptionsForGivenERA(_ClearinghouseReportId);

            // Extra task message info is loaded only when the payer-routing flag came back true.
            if (_isPayerRoutedToTrizetto)
            {
                LoadTaskMessageInfo("Clearinghouse Report Detail");
            }

            // Control
            base.ContentControl = _control = _detail = new ClearinghouseERADetailControl(_practiceSpecific);

            // Init
            Init();

            // Bind Data
            BindData();

            // Determine if this report has a payment associated
            DataRow dr = _data.Tables[_ClearinghouseReportTable].Rows[0];
            // Concatenating with "" turns a DBNull PaymentID into an empty string. A payment ID of
            // 42 gives "42", so the button reads "Edit Payment"; no payment keeps the control's
            // default caption.
            String pid = "" + dr["PaymentID"];
            if (pid.Length > 0)
            {
                _detail._pay.Text = "Edit Payment";
            }

            // For report 1234 the title becomes "View Electronic Remittance Advice (1234)".
            SetTitle("View Electronic Remittance Advice (" + _ClearinghouseReportId + ")");
        }



        /// <summary>
        /// Detaches the handlers attached in Init that are listed below, then reports the result
        /// before the base class unloads.
        /// </summary>
        protected override void OnUnload()
        {
            _detail.Cancel -= Detail_Cancel;
            _detail.Reviewed -= Detail_Reviewed;
            _detail.Print -= Detail_Print;
            _detail.PostPayment -= Detail_PostPayment;
            _detail.SaveEra -= Detail_SaveEra;
            _detail.HtmlFileContents.PreviewKeyDown -= HtmlFileContents_PreviewKeyDown;
            // Pairs the _result flag with the row under the currency manager; the cast yields null
            // if Current is not a DataRowView.
            DataRowViewResultObject ro = new DataRowViewResultObject(_result, _dataBM.Current as DataRowView);
            OnResult(ro);

            base.OnUnload();
        }

        /// <summary>
        /// Subscribes every control event this task answers; OnUnload undoes part of this.
        /// </summary>
        private void Init()
        {
            _detail.Cancel += Detail_Cancel;
            _detail.Reviewed += Detail_Reviewed;
            _detail.Print += Detail_Print;
            _detail.PostPayment += Detail_PostPayment;
            _detail.SaveEra += Detail_SaveEra;
            _detail.ShowEncounter += Detail_ShowEncounter;
            _detail.ShowClaim += Detail_ShowClaim;
            _detail.MoveToPractice += Detail_MoveToPractice;
            _detail.CopyToPractice += Detail_CopyToPractice;
            _detail.HtmlFileContents.PreviewKeyDown += HtmlFileContents_PreviewKeyDown;
            _detail.SaveComments += Detail_SaveComments;
           
            // Ctrl+S runs the same handler as the save-ERA button.
            this.RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_SaveEra), Shortcut.CtrlS, typeof(SaveButton)));
        }

        #region Comments section 
        /// <summary>
        /// Sends the comments box text for this report. On success it marks _result and closes the
        /// task; on a failed response the error is shown and the task stays open.
        /// </summary>
        private void Detail_SaveComments(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker broker = BrokerFactory.GetBillBroker();
                UpdateServiceResponse response =
                    broker.UpdateCommentsForClearinghouseResponse(_ClearinghouseReportId, _detail._general.textComments.Text.ToString());

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                else
                {
                    _result = true;
                    this.Close();
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Save/Copy/Move section
        /// <summary>
        /// Opens the Practice Selector modally with the practice table from the sending control.
        /// The chosen practice comes back through Event_CopyERA_PracticeSelected.
        /// </summary>
        private void Detail_CopyToPractice(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add(_UserPracticeListTable, ((ClearinghouseERADetailControl) sender).PracticeData);
				parameters.Add("AltTitle", "Select Practice to Receive Copy of ERA");
                TaskRequest request = new TaskRequest();
                request.TaskName = "Practice Selector";
                request.Parameters = parameters;
                request.RequestMode = RequestMode.Modal;
                request.ResultHandler = new TaskResultHandler(Event_CopyERA_PracticeSelected);
                // The task is blocked only when the child task actually started, and its
                // RunningTask is recorded as the blocker; the result handler clears the block.
                if (OnSwitchTo(request))
                {
                    Blocked = true;
                    BlockReason = "Please close the Select Practice window first";
                    BlockTask = request.RunningTask;
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Detail_MoveToPractice(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Users without the SelectPractice permission are stopped before the selector
                // opens.
                if (!SystemSettingsController.HasPermission(SecurityPermission.SelectPractice))
                {
                    //user does not have permission to select a practice
                    MessageBox.Show(NO_SELECT_PRACTICE_RIGHT, Form.ActiveForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                GeneralParameters parameters = new GeneralParameters();
                parameters.Add(_UserPracticeListTable, ((ClearinghouseERADetailControl) sender).PracticeData);
				// The selector flow matches the copy path, but its result goes to
				// Event_MoveERA_PracticeSelected.
				parameters.Add("AltTitle", "Select New Practice for ERA");
                TaskRequest request = new TaskRequest();
                request.TaskName = "Practice Selector";
                request.RequestMode = RequestMode.Modal;
                request.Parameters = parameters;
                request.ResultHandler = new TaskResultHandler(Event_MoveERA_PracticeSelected);
                if (OnSwitchTo(request))
                {
                    Blocked = true;
                    BlockReason = "Please close the Select Practice window first";
                    BlockTask = request.RunningTask;
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        private void Detail_Cancel(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Marks the report reviewed on the server after the user confirms. Success sets _result
        /// and closes the task; answering No does nothing.
        /// </summary>
        private void Detail_Reviewed(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int cid = _ClearinghouseReportId;
                if (ConfirmReview())
                {
                    IBillBroker broker = BrokerFactory.GetBillBroker();
                    UpdateServiceResponse response =
                        broker.ReviewClearinghouseResponse(cid);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                    }
                    else
                    {
                        _result = true;
                        this.Close();
                    }
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Either reopens an existing payment or starts a new payment from this ERA, depending on
        /// the payment box.
        /// </summary>
        private void Detail_PostPayment(object sender, EventArgs e)
        {
            try
            {
                // The notice appears only for a restricted ERA, thanks to short-circuit
                // evaluation; posting continues only if the box returns something other than OK.
                if (_isERARestrictedToPostPayment &&  DialogResult.OK ==
                        MessageBoxHelper.ShowMessage(ERA_RESTRICT_PAYMENT_POSTING, "ERA Restriction Notice",MessageBoxIcon.None,MessageBoxButtons.OK,""))
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                TaskRequest request = new TaskRequest();
                // A non-empty payment box that is not the literal "None" means a payment is
                // already linked.
                if (_detail._general.PaymentTextBox.Text.Length > 0 && !("None".Equals(_detail._general.PaymentTextBox.Text)))
                {
                    // Non-numeric text makes Convert.ToInt32 throw; the catch below reports it.
                    int paymentID = Convert.ToInt32(_detail._general.PaymentTextBox.Text);
                    GeneralParameters prm = new GeneralParameters();
                    prm.Add("PaymentID", paymentID, true);
                    prm.Add("Editing", true);
                    request.TaskName = RECEIVE_PAYMENT_TASK;
                    // Replace mode hands this task's place to the payment task, and Close follows
                    // straight after.
                    request.RequestMode = RequestMode.Replace;
                    request.Parameters = prm;
                    request.ResultHandler = new TaskResultHandler(Event_Edit_Result);
                    OnSwitchTo(request);
                    Close();
                }
                else
                {
                    // The new-payment path starts the payment task modally as a wizard fed by this
                    // clearinghouse response ID, and blocks this task while it runs.
                    GeneralParameters prm = new GeneralParameters();
                    prm.Add("Editing", false);
                    //StartWizard
                    prm.Add("FromERA", true, true);
                    prm.Add("ClearinghouseResponseID", _ClearinghouseReportId, true);
                    request.TaskName = RECEIVE_PAYMENT_TASK;
                    request.RequestMode = RequestMode.Modal;
                    request.Parameters = prm;
                    request.ResultHandler = new TaskResultHandler(Event_Edit_Result_Wizard);
                    bool isChildRunning = OnSwitchTo(request);
                    if (isChildRunning)
                    {
                        Blocked = true;
                        BlockReason = "Please finish posting Payment";
                        BlockTask = request.RunningTask;
                    }
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);                
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Fetches the raw 835 text from the PrefetchedFile table (row 0, column "data") and writes
        /// it to a file the user picks. Cancelling the dialog writes nothing.
        /// </summary>
        private void Detail_SaveEra(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetClearinghouseResponse835Text(_ClearinghouseReportId);
                if (response.Success)
                {
                    DataSet ds = response.Data;
                    String text = (String)ds.Tables["PrefetchedFile"].Rows[0]["data"];
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // StreamWriter(path) creates the file or overwrites an existing one.
                        TextWriter tw = new StreamWriter(dlg.FileName);
                        try
                        {
                            tw.Write(text);
                            tw.Flush();
                        }
                        catch
                        {
                            // Any write error is rethrown with the file name, the finally block
                            // still closes the writer, and the outer catch reports it.
                            throw new Exception("failed to save " + dlg.FileName);
                        }
                        finally
                        {
                            tw.Close();
                        }
                    }
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs a one-record encounter search in the EncounterID domain for the current practice.
        /// It returns true only when the call succeeds and exactly one record comes back; for ID 57
        /// the query text is "57Z".
        /// </summary>
        private bool EncounterExists(Int32 encounterID)
        {
            IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
            SearchCriteria criteria = new SearchCriteria();
            criteria.Query = String.Format("{0}Z", encounterID);
            criteria.QueryDomain = EncounterSearchQueryDomain.EncounterID.ToString();
            criteria.MaxRecords = 1;

            QueryServiceResponse response =
                broker.GetEncounterSummary(_practiceID, EncounterStatus.All, criteria, "EncounterID", "ASC");

            if (!response.Success || response.TotalRecords != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs a one-record claim search by ClaimID for the current practice, with true only for a
        /// successful call with exactly one record. For ID 57 the query text is "S1K57K9".
        /// </summary>
        private bool ClaimExists(Int32 claimID)
        {
            IClaimBroker broker = BrokerFactory.GetClaimBroker();            
            SearchCriteria criteria = new SearchCriteria();
            criteria.Query = String.Format("S1K{0}K9", claimID);
            criteria.QueryDomain = "ClaimID";
            criteria.MaxRecords = 1;

            QueryServiceResponse response =
                broker.GetClaimSummary(_practiceID, "All", criteria, string.Empty, string.Empty);

            if (!response.Success || response.TotalRecords != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing outside a practice-specific view or for IDs below 1. An ID that no longer
        /// exists gets a notice instead of a new task.
        /// </summary>
        private void Detail_ShowEncounter(Int32 encounterId)
        {
            if (!_practiceSpecific)
            {
                return;
            }

            if (encounterId < 1)
            {
                return;
            }

            if (!EncounterExists(encounterId))
            {
                _detail.Notify(Message_EncounterDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                return;
            }

            // Opens Encounter Detail in edit mode, with no result handler and no blocking of this
            // task.
            TaskRequest request = new TaskRequest("Encounter Detail");
            GeneralParameters parms = new GeneralParameters("EncounterCommand", EncounterCommand.Edit, true);
            parms.Add("EncounterID", encounterId, true);
            request.Parameters = parms;
            OnSwitchTo(request);
        }

        /// <summary>
        /// Follows the same guard order as Detail_ShowEncounter, then opens Claim Detail for the
        /// ID.
        /// </summary>
        private void Detail_ShowClaim(Int32 claimId)
        {
            if (!_practiceSpecific)
            {
                return;
            }

            if (claimId < 1)
            {
                return;
            }

            if (!ClaimExists(claimId))
            {
                _detail.Notify(Message_ClaimDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                return;
            }

            TaskRequest request = new TaskRequest("Claim Detail");
            request.Parameters = new SimpleDetailParameters(claimId, true);
            OnSwitchTo(request);
        }

        /// <summary>
        /// Escape inside the HTML view closes the task.
        /// </summary>
        private void HtmlFileContents_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Result handler for the replacing payment task; it only clears Blocked through this path.
        /// </summary>
        protected void Event_Edit_Result(Object sender, ResultEventArgs args)
        {
            UpdateGUI();
            Blocked = false;
        }

        /// <summary>
        /// After the payment wizard returns, the block is cleared and this task closes; any
        /// exception from Close is discarded.
        /// </summary>
        protected void Event_Edit_Result_Wizard(Object sender, ResultEventArgs args)
        {
            UpdateGUI();
            Blocked = false;
            // close this task
            try
            {
                Close();
            }
            catch { }
        }

        /// <summary>
        /// Runs when the selector closes; a failed or cancelled selection ends here.
        /// </summary>
        protected void Event_CopyERA_PracticeSelected(Object sender, ResultEventArgs args)
        {
            if (!args.ResultObject.Success)
            {
                return;
            }

            try
            {
                // The first column of the selected row is taken as the destination practice ID.
                int destPID = Convert.ToInt32(((DataRowViewResultObject)args.ResultObject).DataRowView.Row[0]);
                if (destPID == _practiceID)
                {
                    MessageBox.Show(
                        string.Format(COPY_MOVE_DESTINATION_SAME, "copy"),
                        Form.ActiveForm.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                int cid = _ClearinghouseReportId;
                IBillBroker broker = BrokerFactory.GetBillBroker();
                //check if the era exists in the target practice                
                bool eraExists = broker.ClearinghouseResponseExists(cid, destPID).Response;

                // The filter is built as text, e.g. "PracticeID = '12'", and [0] needs one
                // matching row.
                string sourcePracName = Convert.ToString(_detail.PracticeData.Select("PracticeID = '" + _practiceID + "'")[0]["Name"]);
                string destPracName = Convert.ToString(_detail.PracticeData.Select("PracticeID = '" + destPID + "'")[0]["Name"]);

                string message = eraExists
                                     ? string.Format(COPY_ERA_EXISTS, destPracName)
                                     : string.Format(COPY_ERA_CONFIRMATION, sourcePracName, destPracName);

                MessageBoxIcon boxIcon = eraExists ? MessageBoxIcon.Warning : MessageBoxIcon.Question;
                DialogResult result = MessageBox.Show(message,
                                                      "COPY ERA",
                                                      MessageBoxButtons.YesNo,
                                                      boxIcon);
                if (DialogResult.Yes == result)
                {
                    Cursor.Current = Cursors.WaitCursor;                    
                    UpdateServiceResponse response = 
                        broker.CopyERAToPractice(cid, destPID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                    }
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves the ERA after a Yes answer, refreshes the starting area's report browser, and
        /// closes this task.
        /// </summary>
        protected void Event_MoveERA_PracticeSelected(Object sender, ResultEventArgs args)
        {
            if (!args.ResultObject.Success)
            {
                return;
            }

            try
            {
                // Same ID extraction and same-practice guard as the copy handler.
                int destPID = Convert.ToInt32(((DataRowViewResultObject)args.ResultObject).DataRowView.Row[0]);
                if (destPID == _practiceID)
                {
                    MessageBox.Show(
                        string.Format(COPY_MOVE_DESTINATION_SAME, "move"), 
                        "Move ERA",
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning);
                    return;
                }

                string sourcePracName = Convert.ToString(_detail.PracticeData.Select("PracticeID = '" + _practiceID + "'")[0]["Name"]);
                string destPracName = Convert.ToString(_detail.PracticeData.Select("PracticeID = '" + destPID + "'")[0]["Name"]);

                DialogResult result = MessageBox.Show(string.Format(MOVE_ERA_CONFIRMATION, sourcePracName, destPracName),
                                                      "Move ERA",
                                                      MessageBoxButtons.YesNo);
                if (DialogResult.Yes == result)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    int cid = _ClearinghouseReportId;
                    IBillBroker broker = BrokerFactory.GetBillBroker();
                    UpdateServiceResponse response =
                        broker.MoveERAToPractice(cid, destPID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                    }

                    // Only the area's first running task is checked, and it is refreshed only when
                    // it is a ClearinghouseReportBrowserTask, so its list reflects the move.
                    if (_area.RunningTasks[0].Task is ClearinghouseReportBrowserTask)
                    {
                        ClearinghouseReportBrowserTask browser = _area.RunningTasks[0].Task as ClearinghouseReportBrowserTask;
                        browser.RefreshBrowser();
                    }
                    Close();
                }
            }
            catch (Exception f)
            {
                ExceptionHandler.HandleException(f);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #region Private Methods

        private void UpdateGUI()
        {

        }

        /// <summary>
        /// Print preview is offered only when the control shows HTML. Any failure is reported as a
        /// printer problem.
        /// </summary>
        private void Detail_Print(object sender, EventArgs e)
        {
            try
            {
                if (_detail.IsHtml)
                {
                    _detail.HtmlFileContents.PrintPreview();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("Sorry, the system could not reach your printer. Please contact your network administrator.", ex);
            }
        }

        private bool ConfirmReview()
        {
            // The currently active form's title serves as the dialog caption.
            DialogResult result = MessageBox.Show(Message_ReviewConfirm, Form.ActiveForm.Text, MessageBoxButtons.YesNo);
            if (DialogResult.Yes == result)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the report DataSet and binds it to the control. On a failed response _data,
        /// _dataDV and _dataBM are all left unset.
        /// </summary>
        private void BindData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                
                IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetClearinghouseResponseDetail(_ClearinghouseReportId);
                if (response.Success)
                {
                    _data = response.Data;

                    String text;

                    foreach (DataRow dr in _data.Tables[_ClearinghouseReportTable].Rows)
                    {
                        // Rows whose text holds no CRLF have every LF turned into CRLF, so "A\nB"
                        // becomes "A\r\nB"; text already holding any CRLF is left as is.
                        text = "" + dr["FileContents"];
                        if (text.IndexOf("\r\n")==-1)
                        {
                            dr["FileContents"] = text.Replace("\n", "\r\n");
                        }
                    }

                    _dataDV = new DataView(_data.Tables[_ClearinghouseReportTable]);
                    DataTable practiceDataTable = _data.Tables[_UserPracticeListTable];
                    DataTable adjustmentCodeTable = _data.Tables[_AdjustmentReasonTable];
                    DataTable remarksCodeTable = _data.Tables[_RemittanceRemarksTable];
                  
                    _detail.PracticeData = practiceDataTable;

                    // Only the first cell of each code table is used, as one string per table.
                    _detail.AdjustmentCodes = adjustmentCodeTable.Rows[0][0].ToString();
                    _detail.RemittanceRemarks = remarksCodeTable.Rows[0][0].ToString();

                    // Data must be assigned before the BindingManager is read, because that
                    // manager belongs to the newly bound view.
                    _detail.Data = _dataDV;
                    _dataBM = _detail.BindingManager;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads both flags from row 0 of the first table returned; a failed call or an empty table
        /// set leaves them false.
        /// </summary>
        private void GetTrizettoERARestrictionOptionsForGivenERA(int clearinghouseReportId)
        {
            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
            QueryServiceResponse response = broker.GetTrizettoERARestrictionOptionsForGivenERA(clearinghouseReportId);
            if (response.Success)
            {
                DataSet result = response.Data;
                if (result.Tables.Count > 0)
                {
                    _isPayerRoutedToTrizetto = Convert.ToBoolean(result.Tables[0].Rows[0]["IsPayerRoutedToTrizetto"]);
                    _isERARestrictedToPostPayment = Convert.ToBoolean(result.Tables[0].Rows[0]["IsERARestrictedToPostPayment"]);
                }
            }
        }
      
        
        #endregion Private Methods
    }
}
