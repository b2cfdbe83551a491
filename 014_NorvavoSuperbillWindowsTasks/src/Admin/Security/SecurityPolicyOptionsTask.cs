/*
 * Edits the security policy settings. Loading fetches the SECURITYSETTING table through the
 * authentication broker and binds its default view to the detail control. Save lets the control
 * write into that same DataSet, then sends the DataSet to UpdateSecuritySettings. InitDetail wires
 * the Save event, a Ctrl+S shortcut and Cancel. _result turns true only after a successful update
 * and is reported through OnResult when the task unloads.
 */
using System;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    [TaskName("Security Policy Options")]
    [HelpTopicId("90")]   // Security Policy Options
    public class SecurityPolicyOptionsTask : GenericTaskController
    {
        /// <summary>
        /// _control and _detail hold the same control instance; _detail keeps the concrete type,
        /// which exposes the Save and Cancel events and the data properties.
        /// </summary>
        private SecurityPolicyOptionsControl _detail;
        private BindingContext _bindingContext;

        /// <summary>
        /// Shared between load and save: the view bound to the control is over one of its tables,
        /// and Save sends this whole DataSet back.
        /// </summary>
        private DataSet _data;
        private DataView _securitySettingDV;

        /// <summary>
        /// Stays false on cancel and on any failed save, so the result raised at unload is false in
        /// those cases.
        /// </summary>
        private bool _result;

        private SystemSettingsController.ApplicationName _currentApplication;

        // construcotr
        public SecurityPolicyOptionsTask() {

            _control = _detail = new SecurityPolicyOptionsControl();

            SetTitle("Edit Security Policy Options");
        }

        // on load
        public override void OnLoadTask()
        {

            // The "application" behavior text must be a member name of ApplicationName; otherwise
            // Enum.Parse throws before the detail is initialised.
            _currentApplication =(SystemSettingsController.ApplicationName)Enum.Parse(typeof(SystemSettingsController.ApplicationName),
            ConfigurationHelper.getBehaviorText(getConfiguration(), "application"));

            InitDetail();
            PopulateDetail();

            _bindingContext = _detail.BindingContext;

            _detail.Application = _currentApplication;
        }


        protected override void OnUnload()
        {
            // Reports the outcome before base unloading runs, so the result handler sees true only
            // if a save succeeded.
            OnResult(new ResultObject(_result));

            base.OnUnload();
        }

        // initialize
        private void InitDetail()
        {
            _detail.Save += new EventHandler(Event_Save);
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), System.Windows.Forms.Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += new EventHandler(Event_Cancel);
        }

        // populate
        private void PopulateDetail()
        {
            try
            {
                // The finally block restores the default cursor on every exit, including the early
                // return after a service error.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
                QueryServiceResponse response = broker.GetSecuritySettings();

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }
                else
                {
                    _data = response.Data;

                    // If the response has no SECURITYSETTING table, the indexer returns null and
                    // DefaultView throws; the catch reports it, leaving _data set but the control
                    // unbound.
                    _securitySettingDV = _data.Tables["SECURITYSETTING"].DefaultView;

                    _detail.SecuritySettingDataSource=_securitySettingDV;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

        }

        // controller event: save
        private void Event_Save(object sender, EventArgs args)
        {         
                // Runs before validation and the update call, so whatever the control writes into
                // _data is included in what is sent.
                _detail.SaveSecuritySettings();

            if (!ValidateData(_data)) return;

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
                UpdateServiceResponse response = broker.UpdateSecuritySettings(_data);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }

                // Close runs only after a successful update; on a service error or exception the
                // screen stays open with the user's edits.
                _result = true;
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        // close screen
        private void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        // validate
        private bool ValidateData(DataSet data)
        {
            return true;
        }

    }
}
