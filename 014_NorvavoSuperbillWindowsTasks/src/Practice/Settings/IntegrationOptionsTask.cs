/*
 * Edits a practice's integration settings: the constructor builds an IntegrationOptionsControl in
 * editing mode, wires its Save, Cancel and status-update events, loads HL7 partners and the
 * practice integration row, and then calls PracticeFusionHelper.GetInstance. Save(close) writes
 * _data through the practice broker and records the outcome in _saveSucceeded, which the
 * status-update handler reads to decide whether to reload. OnUnload reports _result, which is set
 * only when a save also closes the task.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.Tasks;

    [TaskName("Integration Options")]
    public class IntegrationOptionsTask : GenericTaskController
    {
        private const string _Title = "Integration Options";
        private IntegrationOptionsControl _detail;
        private DataSet _data;
        private DataView _dv;
        private DataSet _hl7PartnersData;
        private DataView _hl7PartnersDV;
        private int _practiceID;
        private bool _result;
        /// <summary>
        /// Reset at the start of each Save and set only on success, so callers can read it right
        /// after Save returns.
        /// </summary>
        private bool _saveSucceeded;

        public IntegrationOptionsTask(int customerID, int practiceID)
        {
            _practiceID = practiceID;

            _control = _detail = new IntegrationOptionsControl(customerID, practiceID);
            _detail.Editing = true;

            InitDetail();
            PopulateDetail();
            // Runs after the data is loaded, with the practice ID as its only input.
            PracticeFusionHelper.GetInstance(_practiceID);
        }

        private void InitDetail()
        {
            _detail.Cancel += new EventHandler(Event_Cancel);
            _detail.Save += new EventHandler(Event_Save);
            _detail.UpdatePracticeFusionStatus += new EventHandler<Norvavo.Windows.Tasks.EventArgs<string>>(Event_UpdatePracticeFusionStatus);

            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            SetTitle(TaskName);
        }

        private void PopulateDetail()
        {
            using (new CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    QueryServiceResponse response;

                    // Partners load first; a failed partner call returns before the integration
                    // row is fetched, leaving _data unset.
                    response = BrokerFactory.GetSharedGeneralBroker().GetHL7Partners();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, String.Empty);
                        return;
                    }
                    _hl7PartnersData = response.Data;
                    _hl7PartnersDV = _hl7PartnersData.Tables[0].DefaultView;
                    _detail.HL7Partners = _hl7PartnersDV;

                    IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                    response = broker.GetPracticeIntegrationDetail(_practiceID);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, String.Empty);
                        return;
                    }
                    _data = response.Data;
                    _dv = _data.Tables["PRACTICEINTEGRATIONINFO"].DefaultView;

                    // Default values are filled on the non-nullable columns before the view is
                    // bound to the control.
                    DataHelper.SetNotNullableDefaults(_dv.Table);

                    _detail.PracticeIntegrationInfo = _dv;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
            }
        }

        private void Save(bool close)
        {
            _saveSucceeded = false;
            using (new CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                    var response = broker.UpdatePracticeIntegrationDetail(_data);

                    // A message keyed by this practice ID in the response takes precedence over
                    // Success: it is shown and _saveSucceeded stays false even when Success is
                    // true.
                    if ((response.Response != null) && response.Response.ContainsKey(_practiceID))
                    {
                        MessageBoxHelper.ShowError(response.Response[_practiceID]);
                    }
                    else if (response.Success)
                    {
                        _saveSucceeded = true;
                        // Only a save that closes sets _result; a status-update save leaves it
                        // unchanged.
                        if (close)
                        {
                            _result = true;
                            Close();
                        }
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response, String.Empty);
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
            }
        }

        private void Event_Save(object sender, EventArgs args)
        {
            Save(close: true);
        }

        /// <summary>
        /// Saves without closing and, once saved, reloads so the control shows the status that is
        /// now stored on the server; a failed save keeps the edits on screen.
        /// </summary>
        private void Event_UpdatePracticeFusionStatus(object sender, Norvavo.Windows.Tasks.EventArgs<string> e)
        {
            Save(false);
            if (_saveSucceeded)
            {
                // The reload replaces _data and _dv, so later saves send the reloaded set.
                PopulateDetail();
            }
        }

        protected override void OnUnload()
        {
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Closes without saving, so _result stays false unless an earlier closing save had set
            // it.
            Close();
        }
    }
}
