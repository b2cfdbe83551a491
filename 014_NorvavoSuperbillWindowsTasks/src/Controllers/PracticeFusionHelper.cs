/*
 * Decides, per practice, whether its Practice Fusion integration may be dropped when the practice
 * moves to Basic edition or is deleted, and asks the user first. GetInstance caches one helper per
 * practice ID in a static dictionary and sets the enabled flag from the software feature check
 * only when a helper is first created. The check methods reload the practice's integration detail
 * through the practice broker into a shared DataSet and read the status column of its first row.
 * If the integration is connected and the user agrees, they rewrite the status and ID and send the
 * DataSet back. A "No" answer makes the check return false so the caller can stop.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class PracticeFusionHelper
    {
        /// <summary>
        /// Keyed by practice ID and static, so a helper and its enabled flag last for the life of
        /// the process and the feature check is not repeated.
        /// </summary>
        private static Dictionary<int, PracticeFusionHelper> _practiceFusionHelpers;

        /// <summary>
        /// Outcome of a check: NoChange when the feature is off or nothing is connected, Disconnect
        /// after a Yes, Disallowed after a No.
        /// </summary>
        private enum PracticeFusionNewStatus
        {
            NoChange,
            Disconnect,
            Disallowed
        }
        private bool _practiceFusionEnabled;
        public bool PracticeFusionEnabled
        {
            get { return _practiceFusionEnabled; }
            set { _practiceFusionEnabled = value; }
        }

        /// <summary>
        /// Filled by UpdatePracticeFusionIntegrationStatus. Readers use Tables[0].Rows[0], so the
        /// response must hold at least one table with at least one row.
        /// </summary>
        private DataSet _integrationData;
        private int _practiceID = -1;
        public PracticeFusionHelper(int practiceID)
        {
            _practiceID = practiceID;
        }


        static PracticeFusionHelper()
        {
            _practiceFusionHelpers = new Dictionary<int, PracticeFusionHelper>();
        }

        /// <summary>
        /// Example: the first call for practice 7 builds a helper, runs the feature check and
        /// stores it. A second call for 7 returns the same object without another feature check.
        /// </summary>
        public static PracticeFusionHelper GetInstance(int practiceID)
        {
            if (_practiceFusionHelpers.ContainsKey(practiceID))
            {
                return _practiceFusionHelpers[practiceID];
            }

            PracticeFusionHelper practiceFusionHelper = new PracticeFusionHelper(practiceID);

            var softwareFeatureController = new SoftwareFeatureController(practiceID);
            // Enabled only when the feature's action is Included. Any other action leaves the flag
            // false.
            practiceFusionHelper._practiceFusionEnabled = softwareFeatureController.CheckFeature(SoftwareFeature.PracticeFusion).Action == SoftwareFeatureAction.ActionType.Included;
            _practiceFusionHelpers[practiceID] = practiceFusionHelper;
            return practiceFusionHelper;

        }

        public void ShowPracticeFusionLinkValid()
        {
            if (!PracticeFusionEnabled)
            {
                MessageBoxHelper.ShowInformation("Your practice's subscription level needs to be Plus, Complete, or Max");
            }
        }

        /// <summary>
        /// Returns true when the edition change may go ahead. Only a move to Basic, with the
        /// feature enabled and a connected status, prompts the user. Other editions return true
        /// without any broker call.
        /// </summary>
        public bool CheckEditionTypeChange(EditionType newEdition)
        {
            var practiceFusionStatus = PracticeFusionNewStatus.NoChange;
            if (PracticeFusionEnabled && newEdition == EditionType.Basic)
            {             
                if (CheckPracticeFusionConnected())
                {
                    if (MessageBoxHelper.ShowQuestion("If you switch to Basic edition your Practice Fusion integration will be disconnected, would you like to continue?") == DialogResult.Yes)
                    {
                        practiceFusionStatus = PracticeFusionNewStatus.Disconnect;
                    }
                    else
                    {
                        practiceFusionStatus = PracticeFusionNewStatus.Disallowed;
                    }
                }
            }

            if (practiceFusionStatus == PracticeFusionNewStatus.Disallowed)
            {
                return false;
            }

            if (practiceFusionStatus == PracticeFusionNewStatus.Disconnect)
            {
                DeletePracticeFusionConnection();
            }
            
            return true;
        }

        /// <summary>
        /// Follows the same flow as CheckEditionTypeChange, but prompts for any practice with the
        /// feature enabled, whatever its edition.
        /// </summary>
        public bool CheckPracticeDelete()
        {
            var practiceFusionStatus = PracticeFusionNewStatus.NoChange;
            if (PracticeFusionEnabled)
            {
                if (CheckPracticeFusionConnected())
                {
                    if (MessageBoxHelper.ShowQuestion("If you delete this practice your Practice Fusion integration will be disconnected, would you like to continue?") == DialogResult.Yes)
                    {
                        practiceFusionStatus = PracticeFusionNewStatus.Disconnect;
                    }
                    else
                    {
                        practiceFusionStatus = PracticeFusionNewStatus.Disallowed;
                    }
                }
            }

            if (practiceFusionStatus == PracticeFusionNewStatus.Disallowed)
            {
                return false;
            }

            if (practiceFusionStatus == PracticeFusionNewStatus.Disconnect)
            {
                DeletePracticeFusionConnection();
            }
            
            return true;
        }

        /// <summary>
        /// Reloads the detail first so the write goes over the current row. It then sets the status
        /// to "N", clears the ID and sends the whole DataSet back.
        /// </summary>
        private void DeletePracticeFusionConnection()
        {
            UpdatePracticeFusionIntegrationStatus();
            _integrationData.Tables[0].Rows[0]["PracticeFusionStatus"] = "N";
            _integrationData.Tables[0].Rows[0]["PracticeFusionID"] = "";

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var broker = BrokerFactory.GetPracticeBroker();
                GenericResponse<Dictionary<int, string>> response = broker.UpdatePracticeIntegrationDetail(_integrationData);
                // A successful response can still carry a message keyed by this practice's ID,
                // which is shown as an error.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else if (response.Response != null && response.Response.ContainsKey(_practiceID))
                {
                    MessageBoxHelper.ShowError(response.Response[_practiceID]);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                // The finally block restores the cursor whether the update succeeded, failed or
                // threw.
                Cursor.Current = Cursors.Default;
            }
        }
        
        /// <summary>
        /// On a failed response or an exception, _integrationData keeps whatever it held before,
        /// which is null on the first call.
        /// </summary>
        public void UpdatePracticeFusionIntegrationStatus()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var broker = BrokerFactory.GetPracticeBroker();

                QueryServiceResponse integrationDataResponse = broker.GetPracticeIntegrationDetail(_practiceID);
                if (!integrationDataResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(integrationDataResponse);
                    return;
                }

                _integrationData = integrationDataResponse.Data;

            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        public bool CheckPracticeFusionConnected()
        {
            var practiceFusionConnected = false;
            UpdatePracticeFusionIntegrationStatus();

            // "C" marks a connected integration. Any other value, or missing data, counts as not
            // connected.
            if (_integrationData != null && Convert.ToString(_integrationData.Tables[0].Rows[0]["PracticeFusionStatus"]) == "C")
            {
                practiceFusionConnected = true;
            }
            return practiceFusionConnected;
        }

        /// <summary>
        /// Reads the last loaded data without reloading it, so CheckPracticeFusionConnected or
        /// UpdatePracticeFusionIntegrationStatus must have run first.
        /// </summary>
        public bool PracticeFusionLinkFullyDisabled()
        {
            return Convert.ToBoolean(_integrationData.Tables[0].Rows[0]["PracticeFusionLinkFullyDisabled"]);
        }
    }

}
