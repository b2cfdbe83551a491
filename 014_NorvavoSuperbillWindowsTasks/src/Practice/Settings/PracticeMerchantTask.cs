/*
 * Edits a practice's merchant account options. The constructor builds the detail control, wires
 * its Save and Cancel buttons and loads patient payment options, then sets the title and loads the
 * practice's payment gateway configuration into the control. Save checks the portal fields, sends
 * the DataSet back through the practice broker and closes only when the update succeeds. Cancel
 * closes without saving.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Practice Merchant Task")]
    public class PracticeMerchantTask : BaseDetailTask
    {
        private readonly int _practiceID;
        private PracticeMerchantControl _detail;
        /// <summary>
        /// Holds the same DataSet object assigned to the control's Data, and it is what the save
        /// handler sends.
        /// </summary>
        private DataSet _ds;

        public PracticeMerchantTask(int practiceID)
        {
            _practiceID = practiceID;

            // This must run before GetData, which assigns the loaded data to the control created
            // here.
            InitDetail();

            SetTitle("Merchant Account Options");

            GetData();
        }
        
        void InitDetail()
        {
            ContentControl = _detail = new PracticeMerchantControl();
            _detail.SaveButtinClicked += new EventHandler((sender, e) =>
            {
                // After a validation failure or a failed update, the task stays open so the user
                // can correct the fields and save again.
                if (_detail.ValidatePortalInformation() == false)
                {
                    MessageBoxHelper.Show(@"All portal information is required if accepting in-office and online payments.");
                    return;
                }

                var resp = BrokerFactory.GetPracticeBroker().UpdatePracticeGetewayConfig(_practiceID, _ds);
                if (!resp.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(resp, "The merchant account options could not be saved.", false);
                    return;
                }

                Close();
            });

            _detail.CancelButtinClicked += new EventHandler((sender, e) =>
            {
                Close();
            });

            GetPatientPaymentData();
        }

        void GetData()
        {
            var broker = BrokerFactory.GetPracticeBroker();
            var resp = broker.GetPracticePaymentGatewayConfig(SystemSettingsController.CustomerId, _practiceID);
            // When loading fails, both _ds and the control's Data are left unassigned.
            if (resp.Success)
            {
                _ds = _detail.Data = resp.Data;
            }
        }

        void GetPatientPaymentData()
        {
            var broker = BrokerFactory.GetPracticeBroker();
            var resp = broker.GetPatientPaymentOptions();
            if (resp.Success)
            {
                // On success, the control receives the default view of the first returned table; a
                // failed response leaves it unset.
                _detail.PatientPaymentData = resp.Data.Tables[0].DefaultView;
            }
        }
    }
}
