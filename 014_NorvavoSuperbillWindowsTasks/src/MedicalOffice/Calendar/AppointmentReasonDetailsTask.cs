/*
 * Edits one appointment reason in a dialog, either loading an existing one or creating a blank
 * one, depending on the edit flag. Three tables of the loaded DataSet are bound to the control as
 * views: the reason itself, all resources and the reason's default resources. Saving runs in a
 * fixed order: the control writes its values, the duration is clamped to 0–1440, and the name is
 * validated. Only then is the DataSet sent to the broker. A successful save closes the task with
 * the DataSet as the result, while cancelling returns no data.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    /// <summary>
    /// Summary description for AppointmentReasonDetailsTask.
    /// </summary>
    [HelpTopicId("71", HelpTopicIdType.Task)]
    [SoftwareFeatureRestriction(SoftwareFeature.None)]
    [TaskName("Appointment Reason Details")]
    [HelpTopicId("28", HelpTopicIdType.Form)]
    public class AppointmentReasonDetailsTask : GenericDetailTaskController
    {
        private const string _AppointmentReasonTable = "AppointmentReason";
        private const string _AppointmentResourceTable = "AppointmentResource";
        private const string _AppointmentReasonDefaultResourceTable = "AppointmentReasonDefaultResource";

        private const string _ValidationErrorNameRequired = "Sorry, a name is required for all appointment reasons.  Please enter a name to continue.";
        private const string _ValidationErrorNameConflict = "Another appointment reason exists with this name.  Please choose a different name.";
        private const string _ValidationErrorNameTooLong = "Appointment reason names are limited to 30 characters.  Please shorten the name.";

        /// <summary>
        /// The longest default duration allowed, one day of minutes (24 × 60).
        /// </summary>
        private const int _MaxMinutes = 1440;

        private AppointmentReasonDetailsControl _reasonControl;
        private bool _result;
        private DataSet _data;
        private int _practiceID = -1;
        private int _appointmentReasonID = -1;

        public AppointmentReasonDetailsTask(int practiceID, int appointmentReasonID, bool edit)
        {
            this._practiceID = practiceID;
            this._appointmentReasonID = appointmentReasonID;
            this._editing = edit;
            // The base class's _control and _reasonControl point to the same instance.
            _control = _reasonControl = new AppointmentReasonDetailsControl(_appointmentReasonID);

            _reasonControl.Editing = _editing;
            // The grid layout is an embedded XML resource found through this type's namespace.
            _reasonControl.ResourcesGridSetupData = LoadDocumentFromResource(this.GetType(), "Grid_AppointmentDetails_Resources.xml");

            if (this._editing)
            {
                _data = GetAppointmentReasonDetails(this._practiceID, this._appointmentReasonID);
            }
            else
            {
                _data = CreateAppointmentReasonDetails(this._practiceID);
            }

            // The loaders return null on failure, once they have shown the error: the task then
            // closes before it opens.
            if (_data == null)
            {
                this.Close();
                return;
            }

            _reasonControl.AppointmentReasonsData = _data.Tables[_AppointmentReasonTable].DefaultView;
            _reasonControl.ResourcesData = _data.Tables[_AppointmentResourceTable].DefaultView;
            _reasonControl.ResourcesSelectedData = _data.Tables[_AppointmentReasonDefaultResourceTable].DefaultView;

            _reasonControl.Save += new EventHandler(Event_Save);
            this.RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _reasonControl.Cancel += new EventHandler(Event_Cancel);
            _reasonControl.MaxMinutes = _MaxMinutes;

            // Reads row 0, so the loaded reason table must have at least one row. For a new reason
            // the name is empty and the ID is -1, so the title is just "New Appointment Reason".
            UpdateTitle(Convert.ToString(_data.Tables[_AppointmentReasonTable].Rows[0]["Name"]), this._appointmentReasonID);
        }

        void Event_Cancel(object sender, EventArgs e)
        {
            _result = false;
            this.Close();
        }

        void Event_Save(object sender, EventArgs e)
        {
            // The control's values are written first, because the clamping and validation that
            // follow read row 0 of the data.
            _reasonControl.SaveAppointmentReason();
            PrepareDataForSave();

            //validate data
            string errorMessage;
            if (ValidateData(out errorMessage))
            {
                // A failed save has already shown its error, so the dialog stays open and the user
                // can retry.
                if (!SaveAppointmentReason(_data))
                {
                    return;
                }

                _result = true;
                this.Close();
                return;
            }

            // Uses the active form's text as the caption, or "Business Manager" if no form is
            // active.
            MessageBox.Show(errorMessage, (Form.ActiveForm == null ? "Business Manager" : Form.ActiveForm.Text), MessageBoxButtons.OK);
        }

        protected override void OnUnload()
        {
            DataSetResultObject resultObject;

            // Only a successful save passes the DataSet back, so a cancel hands the caller null.
            if (_result)
            {
                resultObject = new DataSetResultObject(_result, _data);
            }
            else
            {
                resultObject = new DataSetResultObject(_result, null);
            }

            this.OnResult(resultObject);

            base.OnUnload();
        }

        private DataSet CreateAppointmentReasonDetails(int practiceID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                CreateServiceResponse response = broker.CreateAppointmentReasonDetail(practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                // The new row starts with these values: color code -1, duration 0, an empty name
                // and a fresh GUID. The row is added to the blank DataSet, so row 0 exists
                // afterwards.
                DataRow newAppointmentReasonRow = response.BlankData.Tables[_AppointmentReasonTable].NewRow();

                newAppointmentReasonRow["PracticeID"] = _practiceID;
                newAppointmentReasonRow["DefaultColorCode"] = -1;
                newAppointmentReasonRow["DefaultDurationMinutes"] = 0;
                newAppointmentReasonRow["Name"] = "";
                newAppointmentReasonRow["AppointmentReasonGuid"] = Guid.NewGuid();

                response.BlankData.Tables[_AppointmentReasonTable].Rows.Add(newAppointmentReasonRow);

                return response.BlankData;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only after an exception has been reported in the catch block.
            return null;
        }

        private DataSet GetAppointmentReasonDetails(int practiceID, int appointmentReasonID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                QueryServiceResponse response = broker.GetAppointmentReasonDetail(practiceID, appointmentReasonID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                return response.Data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return null;
        }

        private bool SaveAppointmentReason(DataSet data)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                UpdateServiceResponse response = broker.UpdateAppointmentReasonDetail(data);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported here, and then the method returns false.
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only when the broker reports success.
            return true;
        }

        private void UpdateTitle(string appointmentReasonName, int appointmentReasonID)
        {
            string title = "";

            if (_editing)
            {
                title = "Edit Appointment Reason";
            }
            else
            {
                title = "New Appointment Reason";
            }

            // A name that is empty or whitespace adds no " - name" part. For example, editing
            // "Checkup" with ID 12 gives "Edit Appointment Reason - Checkup (12)".
            if (appointmentReasonName.Trim().Length > 0)
            {
                title = title + " - " + appointmentReasonName;
            }

            if (appointmentReasonID != -1)
            {
                title = title + " (" + appointmentReasonID.ToString() + ")";
            }

            this.SetTitle(title);
        }

        private bool ValidateData(out string errorMessage)
        {
            // The name is trimmed before every check, so "   " fails as required. A name of 31
            // characters after trimming fails the length check.
            string appointmentReasonName = Convert.ToString(_data.Tables[_AppointmentReasonTable].Rows[0]["Name"]).Trim();
            int appointmentReasonID = Convert.ToInt32(_data.Tables[_AppointmentReasonTable].Rows[0]["AppointmentReasonID"]);

            if (string.IsNullOrEmpty(appointmentReasonName))
            {
                errorMessage = _ValidationErrorNameRequired;
                return false;
            }

            if (appointmentReasonName.Length > 30)
            {
                errorMessage = _ValidationErrorNameTooLong;
                return false;
            }

            //Check for conflicts
            IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
            SearchCriteria sc = new SearchCriteria();

            // The search is non-exact and returns every record, so it can match names such as
            // "Consult Follow-up" for "Consult". The loop below then keeps only exact,
            // case-sensitive matches.
            sc.QueryDomain = "Name";
            sc.Query = appointmentReasonName;
            sc.StartRecord = 0;
            sc.MaxRecords = int.MaxValue;
            sc.ExactMatch = false;

            QueryServiceResponse response = broker.GetAppointmentReasonSummary(this._practiceID, sc);

            foreach (DataRow row in response.Data.Tables[_AppointmentReasonTable].Rows)
            {
                string conflictingName = Convert.ToString(row["Name"]).Trim();
                int conflictingID = Convert.ToInt32(row["AppointmentReasonID"]);

                // Rows with this reason's own ID are skipped, so keeping the current name while
                // editing is not a conflict.
                if ((appointmentReasonName == conflictingName) && (appointmentReasonID != conflictingID))
                {
                    errorMessage = _ValidationErrorNameConflict;
                    return false;
                }
            }

            errorMessage = null;
            return true;
        }

        private void PrepareDataForSave()
        {
            // The stored duration is clamped: -5 becomes 0 and 2000 becomes 1440. Values between
            // those limits are left unchanged.
            if (Convert.ToInt32(_data.Tables[_AppointmentReasonTable].Rows[0]["DefaultDurationMinutes"]) < 0)
            {
                _data.Tables[_AppointmentReasonTable].Rows[0]["DefaultDurationMinutes"] = 0;
            }
            else if (Convert.ToInt32(_data.Tables[_AppointmentReasonTable].Rows[0]["DefaultDurationMinutes"]) > _MaxMinutes)
            {
                _data.Tables[_AppointmentReasonTable].Rows[0]["DefaultDurationMinutes"] = _MaxMinutes;
            }

        }

        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            // The resource name is the type's namespace, then ".Data.", then the file name, for
            // example "…Calendar.Data.Grid_AppointmentDetails_Resources.xml".
            XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
            // With no XmlResolver, the reader resolves no external DTDs or entities while loading.
            reader.XmlResolver = null;
            XmlDocument gridData = new XmlDocument();
            gridData.Load(reader);
            return gridData;
        }
    }
}
