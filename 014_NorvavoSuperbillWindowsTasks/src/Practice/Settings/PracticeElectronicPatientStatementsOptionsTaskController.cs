/*
 * Builds the screen for editing a practice's electronic patient statement options. The constructor
 * loads data through the broker services: address and phone number types, the practice's abridged
 * detail, statement configuration and billing sequences. It hands all of these to a detail control
 * and binds them. Saving runs three steps in order: the control's own save step, then validation,
 * then a broker update, and the task closes only when the update succeeds. Each fetch shows a wait
 * cursor and reports failures through ExceptionHandler instead of throwing, so a failed fetch
 * yields an empty DataSet. The static feature flag is read only in the constructor, so it has to
 * be set before the task is created.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using ExceptionHandler = Norvavo.Superbill.Windows.Tasks.ExceptionHandler;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings {
    /// <summary>
    /// The controller for the electronic patient statements options.
    /// </summary>
    [TaskName("Electronic Patient Statements Options Browser")]
    [HelpTopicId("87")]
    [SoftwareFeatureRestriction(SoftwareFeature.Principal)]
    public class PracticeElectronicPatientStatementsOptionsTaskController : BaseDetailTask
    {
        #region Class Definition
        /// <summary>
        /// The name of the PRACTICE Table
        /// </summary>
        private const string _PracticeTable = "PRACTICE";

        /// <summary>
        /// The options detail UserControl
        /// </summary>
        private ElectronicPatientStatementsOptionsDetailControl _detail;
        /// <summary>
        /// Practice key used by the practice detail, phone number type and billing sequence
        /// queries.
        /// </summary>
        private int _practiceId;
        /// <summary>
        /// Static, so one value is shared by every instance; since only the constructor reads it,
        /// changing it later does not affect a task that is already open. It defaults to false,
        /// which hides the manage link.
        /// </summary>
        public static bool isfeaturepatientcollectionsEnabled = false;
        /// <summary>
        /// This one DataSet instance is bound to the detail control in the constructor and is later
        /// passed to ValidateData and SaveData.
        /// </summary>
        private DataSet _practiceData;
        /// <summary>
        /// Holds the merged PRACTICEADDRESSTYPES and PRACTICEPHONENUMBERTYPES tables.
        /// </summary>
        private DataSet _generalData;
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public PracticeElectronicPatientStatementsOptionsTaskController(int practiceId)
        {
            _practiceId = practiceId;
            
            // _practiceId must be assigned first because FetchGeneralData reads it to query phone
            // number types.
            _generalData = this.FetchGeneralData();
            _practiceData = this.FetchPracticeData();
            // ContentControl and _detail refer to the same control instance.
            ContentControl = _detail = new ElectronicPatientStatementsOptionsDetailControl(practiceId);

            // Register event handlers.
            _detail.Cancel += new EventHandler(this.Detail_Cancel);
            _detail.Save += new EventHandler(this.Detail_Save);
            // When the flag is false the link is hidden and no click handler is attached.
            if (isfeaturepatientcollectionsEnabled)
            {
                _detail._optionsControl.ManagePatientStatements.Visible = true;
                _detail._optionsControl.ManagePatientStatements.Click += new EventHandler(this.ManagePatientStatements_LinkClicked);
            }
            else
            {
                _detail._optionsControl.ManagePatientStatements.Visible = false;
            }
            _detail._optionsControl.HelpLink.Click += new EventHandler(this.HelpLink_LinkClicked);

            // Ctrl+S calls the same Detail_Save handler as the control's Save event.
            this.RegisterShortcut(new Norvavo.Windows.Tasks.ShortcutEntry(this.Detail_Save, Shortcut.CtrlS, typeof(SaveButton)));
            // Configure detail.
            _detail.PracticeAddressTypes = new DataView(_generalData.Tables["PRACTICEADDRESSTYPES"]);
            // Each list gets its own DataView over the shared table, so sorting, filtering and
            // position in one list do not carry over to the other.
            _detail.RemitAddressTypes = new DataView(_generalData.Tables["PRACTICEADDRESSTYPES"]);
            _detail.PhoneNumberTypes = new DataView(_generalData.Tables["PRACTICEPHONENUMBERTYPES"]);
            _detail.BillingQuestionPhoneTypes = new DataView(_generalData.Tables["PRACTICEPHONENUMBERTYPES"]);
            // On a failed fetch the control receives an empty DataSet here.
            _detail.FormatConfigData = FetchEStatementsConfigData();
            _detail.BindBillingSequences(FetchBillingSequencesList().Tables[0]);
            // The practice data is bound only after every lookup view and configuration set has
            // been assigned.
            _detail.BindData(_practiceData);
            // Set title.
            this.SetTitle("Edit Patient Statement Options");
        }

        /// <summary>
        /// Switches to the patient collections task and passes the statements settings route under
        /// the DunningMessagesSettingUrl key.
        /// </summary>
        private void ManagePatientStatements_LinkClicked(object sender, EventArgs e)
        {
            var taskRequest = new TaskRequest();
            taskRequest.TaskName = "patient-collections-task";
            var navigateTo = "/patient-statements-settings";
            var parameters = new Superbill.Windows.Tasks.Domain.GeneralParameters();
            parameters.Add("DunningMessagesSettingUrl", navigateTo, true);
            taskRequest.Parameters = parameters;
            OnSwitchTo(taskRequest);
        }
		/// <summary>
		/// Opens the help page for these options with the system's default handler.
		/// </summary>
		private void HelpLink_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://help.example/01_PM/04_Settings/Options/Patient_Statement_Options#section_2");
        }

        /// <summary>
        /// Close the task.
        /// </summary>
        private void Detail_Cancel(object sender, EventArgs e)
        {
            // close the task
            this.Close();
        }

        /// <summary>
        /// Save practice information.
        /// </summary>
        private void Detail_Save(object sender, EventArgs e)
        {
            // retrieve data
            bool valid = _detail.SaveElectronicPatientStatementsOptionsDetail();
            // If the control's own save step reports failure, the task stays open and nothing is
            // validated or sent.
            if (!valid)
            {
                return;
            }

            // validate data first
            if (!ValidateData(_practiceData))
            {
                // If validation fails, the task stays open for the user to correct the input.
                return;
            }
            // save the data
            if (this.SaveData(_practiceData))
            {
                // only close the task if the save was successful 
                this.Close();
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Save practice data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool SaveData(DataSet data)
        {
            // Returns true only when the broker reports success. A service error or an exception
            // is reported through ExceptionHandler and returns false, so the caller keeps the task
            // open. The finally block restores the cursor in every case.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // call service to update practice data
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                UpdateServiceResponse response = broker.UpdatePracticeDetail(data);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;

        }

        /// <summary>
        /// Validate data before saving.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool ValidateData(DataSet data)
        {
            // The result depends only on the detail control's checks. The && operator
            // short-circuits, so the global messages are not checked once the delay check fails.
            if (_detail.ValidateDelay() && _detail.ValidateGlobalMessages())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fetch a dataset of practice address types and phone number types.
        /// </summary>
        /// <returns></returns>
        private DataSet FetchGeneralData()
        {
            // Both lookup results are merged into one DataSet. A failed first query does not stop
            // the second, but an exception skips any query left to run, so the result may hold
            // both tables, one table or none.
            DataSet generalData = new DataSet();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = broker.GetPracticeAddressTypes();
                if (response.Success)
                {
                    generalData.Merge(response.Data);
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                // Phone number types are queried per practice, while address types are not.
                response = broker.GetPracticePhoneNumberTypes(_practiceId);
                if (response.Success)
                {
                    generalData.Merge(response.Data);
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return generalData;
        }

        /// <summary>
        /// Returns the broker's DataSet itself on success, or the empty DataSet created here on
        /// failure.
        /// </summary>
        private DataSet FetchPracticeData()
        {
            DataSet practiceData = new DataSet();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // call service procedure to fetch data
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse response = broker.GetPracticeAbridgedDetail(_practiceId); 
                if (response.Success)
                {
                    practiceData = response.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return practiceData;
        }

        private DataSet FetchEStatementsConfigData()
        {
            DataSet practiceData = new DataSet();
            // The broker is obtained before the try block, so an exception from GetBillBroker is
            // not handled by this method.
            IBillBroker b = BrokerFactory.GetBillBroker();
            QueryServiceResponse r;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // call service procedure to fetch data
                r = b.GetStatementConfigData();
                if (r.Success)
                {
                    practiceData = r.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(r);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return practiceData;
        }

        /// <summary>
        /// Works the same way as FetchEStatementsConfigData, but queries the practice's billing
        /// sequences.
        /// </summary>
        private DataSet FetchBillingSequencesList()
        {
            DataSet billingSequences = new DataSet();
            IBillBroker b = BrokerFactory.GetBillBroker();
            QueryServiceResponse r;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                r = b.GetBillingSequences(_practiceId);
                if (r.Success)
                {
                    billingSequences = r.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(r);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return billingSequences;
        }

        #endregion
    }
}
