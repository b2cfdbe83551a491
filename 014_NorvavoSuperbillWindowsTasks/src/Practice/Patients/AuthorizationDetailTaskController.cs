/*
 * Edits an insurance policy authorization row that the caller supplies as a DataView, together
 * with the caller's BindingContext. Edits land in the caller's data and are not sent to a broker
 * here. Save hands checking and storing to the detail control, and only a true return marks
 * success and closes the task. On unload, the current edit is kept or cancelled through the shared
 * binding context, and the current row is passed back with the outcome.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.Tasks;

using Infragistics.Win;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>The Authorization Detail Task.</summary>
    [TaskName("Authorization Detail")]
    public class AuthorizationDetailTaskController : GenericDetailTaskController
    {
        private const string _AuthorizationsTable = "InsurancePolicyAuthorizations";
        private const string _NewHelpTopicID = "151";
        private const string _EditHelpTopicID = "";

        #region Private fields

        private Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.AuthorizationDetailControl _detail;
        private DataView _data;
        private DataView _insurancePolicyData;
        private BindingContext _bindingContext;
        private bool _result;

        #endregion Private fields

        #region Constructor with parameters

        /// <summary>
        /// Because the BindingContext comes from the caller, the binding manager for data is the
        /// caller's own, so ending or cancelling the edit changes the caller's current row.
        /// </summary>
        public AuthorizationDetailTaskController(DataView data, DataView insurancePolicyData, BindingContext bindingContext, bool editing)
        {
            _data = data;
            _insurancePolicyData = insurancePolicyData;
            _editing = editing;
            _bindingContext = bindingContext;
            _control = _detail = new Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.AuthorizationDetailControl();
            _detail.Cancel += new EventHandler(Detail_Cancel);
            _detail.Save += new EventHandler(Detail_Save);
            RegisterShortcut(new ShortcutEntry(Detail_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Editing = _editing;
            BindData();
        }
        #endregion

        #region Overridden and events

        protected override void OnUnload()
        {
            // Any exception from ending or cancelling the edit, or from reporting the result, is
            // swallowed. No result is reported then, but base.OnUnload still runs.
            try
            {
                if (_result)
                {
                    _bindingContext[_data].EndCurrentEdit();
                }
                else
                {
                    _bindingContext[_data].CancelCurrentEdit();
                }


                // Reads the current row after the edit has been kept or cancelled, so the result
                // reflects the final values.
                DataRowView rowView = _bindingContext[_data].Current as DataRowView;
                DataRowViewResultObject result = new DataRowViewResultObject(_result, rowView);
                base.OnResult(result);
            }
            catch
            {
            }
            base.OnUnload();
        }
        #endregion

        #region Private methods
        private void Detail_Cancel(object sender, EventArgs e)
        {
            Close();
        }

        private void Detail_Save(object sender, EventArgs e)
        {
            // When SaveAuthorizationDetail returns false, _result stays false and the task stays
            // open.
            if (_detail.SaveAuthorizationDetail())
            {
                _result = true;
                Close();
            }
        }

        private void BindData()
        {
            try
            {
                _detail.BindingContext = _bindingContext;
                _detail.InsurancePolicyData = _insurancePolicyData;
                _detail.Data = _data;



                // The help topic and the title both follow the editing flag given to the
                // constructor.
                HelpTopicId = _editing ? _EditHelpTopicID : _NewHelpTopicID;

                if (_editing)
                    SetTitle("Edit Authorization");
                else
                    SetTitle("New Authorization");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        #endregion
    }
}
