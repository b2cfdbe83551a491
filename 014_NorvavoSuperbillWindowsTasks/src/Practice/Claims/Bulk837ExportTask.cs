/*
 * Exports all claims in a chosen date range, for one insurance company or for all of them, as a
 * single EDI 837 text file. The constructor sets a Bulk837ExportControl as the task's screen and
 * creates a cancellable BackgroundWorker. The insurance subtask methods set _insuranceId.
 * ExportClaimsAsync fetches the claim list on the calling thread and starts the worker, and
 * BackgroundWorkerDoWork fetches each claim's 837 ANSI text and joins the pieces into one
 * interchange. The progress and completion handlers drive the control's progress bar, then the
 * completion handler offers a save dialog and closes the task. _claims, _isSuccess and _resultAnsi
 * are filled in that order and shared across these steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [TaskName( TASKNAME )]
    public sealed class Bulk837ExportTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// Sentinel for "no insurance filter". It is passed to the claim broker as is, and
        /// DisplayInsuranceDetailTask treats it as no selection because it is not positive.
        /// </summary>
        public const int INSURANCE_ALL = -1;
        //Bulk837ExportControl controls specific constants
        public const int PROGRESS_ERROR = -1;

        /// <summary>
        /// Progress bar colour states for SetProgressBarState; in this class only STATE_ERROR_RED
        /// is used, when DoWork reports PROGRESS_ERROR.
        /// </summary>
        public const int STATE_NORMAL_GREEN = 1;
        public const int STATE_ERROR_RED = 2;
        public const int STATE_WARNING_YELLOW = 3;

        //task specific constants
        public const string TASKNAME = "Bulk 837 Export";

        //instance variables
        private int _insuranceId;
        private int _practiceId;

        private Bulk837ExportControl _bulk837ExportControl;
        BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Claims for the chosen range; Count sets both the progress bar maximum and the count in
        /// the closing GE segment, and DoWork reads the list on the worker thread.
        /// </summary>
        private List<ClaimSummary> _claims;
        /// <summary>
        /// Cleared when any bill fails to fetch or split; once it is false, DoWork stops and no
        /// file is offered.
        /// </summary>
        bool _isSuccess;
        /// <summary>
        /// The assembled interchange text, set only when the worker finishes without a failure.
        /// </summary>
        string _resultAnsi;

        public Bulk837ExportTask(int practiceId)
        {
            SetTitle("EDI 837 Data Export");
            _practiceId = practiceId;

            _insuranceId = INSURANCE_ALL;

            _bulk837ExportControl = new Bulk837ExportControl(this);
            _control = _bulk837ExportControl;

            //intialize the background worker.
            _backgroundWorker = new BackgroundWorker();
            // ReportProgress and CancelAsync throw InvalidOperationException unless these two
            // flags are set.
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorkerDoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerRunWorkerCompleted);
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerProgressChanged);
            _backgroundWorker.WorkerSupportsCancellation = true;

            _claims = null;
            _isSuccess = true;
            _resultAnsi = null;
        }

        #region Methods that change an attribute of the task and run synchronously
        public void DisplayInsuranceSelectTask()
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Insurance Company Selector";
            request.RequestMode = RequestMode.SubTask;

            // Opens the selector as a subtask; its result comes back through
            // HandleInsuranceSelected.
            request.Parameters = new SelectorParameters(TaskName, INSURANCE_ALL);
            request.ResultHandler = new TaskResultHandler(HandleInsuranceSelected);

            OnSwitchTo(request);
        }
        public void DisplayInsuranceDetailTask()
        {
            // Skips the detail view when no single company is chosen (INSURANCE_ALL is -1).
            if (_insuranceId > 0)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Insurance Company Detail";
                request.RequestMode = RequestMode.SubTask;

                request.Parameters = new SimpleDetailParameters(_insuranceId, true);
                // Shares the selector's handler, so a saved detail result also resets the id and
                // the name shown.
                request.ResultHandler = new TaskResultHandler(HandleInsuranceSelected);

                OnSwitchTo(request);
            }
        }
        private void HandleInsuranceSelected(object sender, ResultEventArgs e)
        {
            //retrieve the result from the e object
            ResultObject resultObject = e.ResultObject;

            // Results from both the selector and the detail view are read as a DataRowView with
            // InsuranceCompanyID and InsuranceCompanyName columns.
            DataRowViewResultObject result = (DataRowViewResultObject)resultObject;

            //if the user hit save
            if (resultObject.Success)
            {
                //retrieve id and update the centralized object
                _insuranceId = (int)result.DataRowView["InsuranceCompanyID"];

                //update the screen
                _bulk837ExportControl.SetInsurance(result.DataRowView["InsuranceCompanyName"].ToString());
            }
        }
        public void ClearInsurance()
        {
            _insuranceId = INSURANCE_ALL;

            //update the screen
            _bulk837ExportControl.SetInsurance("All Insurance Companies");
        }
        #endregion

        #region Methods that run in background worker (async calls)
        public void ExportClaimsAsync()
        {
            // The claim list is fetched synchronously, before the worker starts; the worker itself
            // only reads _claims.
            if (_bulk837ExportControl.ValidateInput())
            {
                DateTime startDate = _bulk837ExportControl.StartDate;
                DateTime endDate = _bulk837ExportControl.EndDate;

                _claims = BrokerFactory.GetClaimBroker().GetClaimsInDateRangeForInsurance(startDate, endDate, _insuranceId, _practiceId).Response;

                // A null response is the broker's signal that the range is too large; input stays
                // enabled and the worker is not started.
                if(_claims == null)
                {
                    MessageBox.Show("Date range selected for the report will bring more claims than the system can currently handle. Please select a smaller date range.");
                    return;
                }

                _bulk837ExportControl.DisableInput();
                _bulk837ExportControl.ShowProgressBarAndLabel();
                _bulk837ExportControl.ShowSpinner();
                // The maximum is the claim count because DoWork reports i + 1, the number of
                // claims handled so far, not a percentage.
                _bulk837ExportControl.SetProgressBarMaximum(_claims.Count);

                _backgroundWorker.RunWorkerAsync();
            }
        }
        public void CancelExportClaimsAsync()
        {
            // Only sets CancellationPending. DoWork checks it before each claim, so the claim in
            // progress finishes, and the completed handler then closes the task without saving.
            _backgroundWorker.CancelAsync();
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            IBillBroker billBroker = BrokerFactory.GetBillBroker();

            StringBuilder resultBuilder = new StringBuilder();
            // Holds the closing GE segment and everything after it, taken from the first bill;
            // with no claims it stays empty and the result is an empty string.
            string ge = "";
            for(int i = 0; i < _claims.Count && !_backgroundWorker.CancellationPending; i++)
            {
                try
                {
                    // Each bill arrives as a complete interchange; the first one keeps its
                    // envelope, later ones contribute only their transaction sets, and one GE
                    // segment with the claim count closes the whole file.
                    if (_isSuccess)
                    {
                        //get the ANSI bill by bill ID
                        String billAnsi = billBroker.Get837Ansi(_claims[i].BillId, true).Response;

                        // Clear extraneous data
                        billAnsi = billAnsi.Replace("\r", "");
                        billAnsi = billAnsi.Replace("\n", "");

                        // Worked case: a first bill ending "...~GE*1*123~IEA*..." splits at
                        // "~GE*". The part before it is kept whole. Dropping the first character
                        // of the rest gives "*123~IEA*...", so with 3 claims ge becomes
                        // "GE*3*123~IEA*...".
                        String tempAnsi = "";

                        // Check if this is the first run or not
                        if (i == 0)
                        {
                            // Split the response around GE segment
                            String[] splitAnsi = billAnsi.Split(new String[] { "~GE*" }, StringSplitOptions.None);

                            // first part includes 'GS', 'ISA', 'ST', and first part of claim, ad infinitum
                            tempAnsi = splitAnsi[0];

                            // second part includes all combined GS counts
                            String recombinedString = splitAnsi[1].Remove(0, 1);

                            // Combine firstcount with recombinedString
                            ge = "GE*" + _claims.Count + recombinedString;
                        }
                        else
                        {
                            // Later bills are split at "~GE*" and then at "~ST*", which drops
                            // their ISA and GS headers and their trailers; the text after the
                            // first "~ST*" is kept.
                            String[] splitAnsi = billAnsi.Split(new String[] { "~GE*" }, StringSplitOptions.None);

                            // Remove ISA, GS
                            String[] firstSplit = splitAnsi[0].Split(new String[] { "~ST*" }, StringSplitOptions.None);

                            // Puts back the "ST*" that the split removed.
                            tempAnsi = "ST*" + firstSplit[1];
                        }

                        resultBuilder.Append(tempAnsi);
                        // Restores the segment terminator that the "~GE*" split consumed before
                        // this part.
                        resultBuilder.Append("~");
                    }
                    
                    _backgroundWorker.ReportProgress(i + 1);
                }
                catch
                {
                    // Any exception fails the whole export: from the broker call, or an index
                    // error on a bill without the expected "~GE*" or "~ST*" markers. The loop ends
                    // and _resultAnsi is not set.
                    _isSuccess = false;
                    _backgroundWorker.ReportProgress(PROGRESS_ERROR);
                    break;
                }
            }
            // Marks the run as cancelled so the completed handler skips the save dialog;
            // _resultAnsi is still built below but is not written.
            if (_backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
            }
            if (_isSuccess)
            {
                // The GE segment and the trailer follow the last transaction set's "~".
                resultBuilder.Append(ge);
                _resultAnsi = resultBuilder.ToString();
            }
        }
        private void BackgroundWorkerProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // A report of -1 turns the bar red instead of setting a value; any other value is a
            // count of claims done.
            if (e.ProgressPercentage == PROGRESS_ERROR)
            {
                _bulk837ExportControl.SetProgressBarState(STATE_ERROR_RED);
            }
            else
            {
                _bulk837ExportControl.SetProgressBarAndLabelValue(e.ProgressPercentage);
            }
        }
        private void BackgroundWorkerRunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork ends in any way: success, failure or cancellation.
            _bulk837ExportControl.HideSpinner();

            if (!e.Cancelled)
            {
                if (_isSuccess)
                {
                    // Display Save Dialog
                    Stream myStream;
                    SaveFileDialog saveFileDialog = new SaveFileDialog();

                    saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;
                    saveFileDialog.RestoreDirectory = true;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // OpenFile creates or overwrites the chosen file.
                        if ((myStream = saveFileDialog.OpenFile()) != null)
                        {
                            // Code to write the stream goes here.
                            using (StreamWriter sw = new StreamWriter(myStream))
                            {
                                sw.Write(_resultAnsi);
                            }
                            myStream.Close();
                        }
                    }
                }
                else
                {
                    // Display an error
                    MessageBox.Show("An error has occured while exporting. Please contact support if this error persists.");
                }
            }
            // Reached after every outcome (saved, dialog dismissed, failed or cancelled), so the
            // task always closes after one run.
            Close();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion

    }
}
