using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// A patient's account (the menu's "View Patient Account"): a patient is looked up or chosen,
    /// and the account history plugin shows that patient's transactions. PatientID (with
    /// PatientName) in the parameters opens a patient at once.
    /// </summary>
    [TaskName("Patient History")]
    public class PatientHistoryTask : GenericTaskController, ITabSwitched
    {
        private const string TITLE = "Patient Account";
        private const string HISTORY = "History";

        private readonly int _practiceId;
        private readonly PatientHistoryControl _detail;
        private PatientHistoryPlugin _history;
        private int _patientId = -1;

        /// <summary>
        /// Raised when the history is shown, which loads a new patient's history once.
        /// </summary>
        public event EventHandler<EventArgs<string>> SelectedItemSwitched;

        public PatientHistoryTask(GeneralParameters parameters)
        {
            _practiceId = Convert.ToInt32(parameters["PracticeID"]);
            SetTitle(TITLE);

            _control = _detail = new PatientHistoryControl();
            _detail.Close += delegate { Close(); };
            _detail.PatientClick += delegate { SelectPatient(string.Empty); };
            _detail.SearchPatient += (sender, e) => SelectPatient(e.RequestedPatient);
            _detail.PatientDetailClick += Detail_PatientDetailClick;
            _detail.PatientValidate += Detail_PatientValidate;
            _detail.PatientRemove += delegate { ShowPatient(-1, string.Empty); };

            if (parameters.ContainsKey("PatientID"))
                ShowPatient(Convert.ToInt32(parameters["PatientID"]), parameters.ContainsKey("PatientName") ? Convert.ToString(parameters["PatientName"]) : string.Empty);
        }

        /// <summary>
        /// The patient's history replaces the one shown; no patient (-1) clears it.
        /// </summary>
        private void ShowPatient(int patientId, string patientName)
        {
            if (_history != null)
            {
                DetachPluginControl(_history);
                _history.Dispose();
                _history = null;
            }
            _patientId = patientId;
            _detail.PatientName = patientName;
            SetTitle(patientId > 0 ? TITLE + " - " + patientName : TITLE);
            if (patientId <= 0)
                return;

            _history = new PatientHistoryPlugin(_practiceId, patientId, patientName, this, HISTORY);
            AttachPluginControl(_detail.PluginPanel, _history);
            ShowHistory();
        }

        /// <summary>
        /// The history's lists fill once its screen is shown (their choices bind then).
        /// </summary>
        private void ShowHistory()
        {
            if (_detail.IsHandleCreated && SelectedItemSwitched != null)
                SelectedItemSwitched(this, new EventArgs<string>(HISTORY));
        }

        public override void OnTaskActivated()
        {
            base.OnTaskActivated();
            ShowHistory();
        }

        private static string Name(DataRowView row)
        {
            return (Convert.ToString(row["FirstName"]) + " " + Convert.ToString(row["LastName"])).Trim();
        }

        private void SelectPatient(string text)
        {
            SearchCriteria query = new SearchCriteria();
            query.Query = text;
            query.QueryDomain = PatientSearchQueryDomain.Patient.ToString();
            TaskRequest request = new TaskRequest("Patient Selector");
            request.Parameters = new GeneralParameters("SearchCriteria", query, false);
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = Patient_Result;
            OnSwitchTo(request);
        }

        private void Patient_Result(object sender, ResultEventArgs e)
        {
            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            if (result != null && result.Success && result.DataRowView != null)
                ShowPatient(Convert.ToInt32(result.DataRowView["PatientID"]), Name(result.DataRowView));
        }

        /// <summary>
        /// Typed text naming one patient (or a patient id) shows that patient. Leaving the box
        /// looks its patient up again (a click on the history's case list, say): the patient shown
        /// keeps its history, which is not made anew under that click.
        /// </summary>
        private void Detail_PatientValidate(object sender, LookupEventArgs e)
        {
            PatientLookup.Lookup(e, _practiceId);
            if (e.Response == LookupBox.ValidateResponses.OK && Convert.ToInt32(e.DataTable.Rows[0]["PatientID"]) != _patientId)
                ShowPatient(Convert.ToInt32(e.DataTable.Rows[0]["PatientID"]), e.Data);
        }

        private void Detail_PatientDetailClick(object sender, EventArgs e)
        {
            if (_patientId <= 0)
                return;
            TaskRequest request = new TaskRequest("Patient Detail");
            request.Parameters = new SimpleDetailParameters(_patientId, true);
            request.ResultHandler = Patient_Result;
            OnSwitchTo(request);
        }
    }
}
