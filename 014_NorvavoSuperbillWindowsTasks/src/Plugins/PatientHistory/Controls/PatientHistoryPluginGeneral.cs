/*
 * Shows a patient's account summary and history filters by tying the designer-built controls to
 * broker lookups. The constructor stores the practice and patient ids, builds the controls, and,
 * when a customer setting is on, shows the patient statements button and sets the statement menu
 * items from the portal and business-hours lookups. Portal status and balance are fetched once and
 * cached in nullable fields. Business hours is fetched on every read. The resize handlers keep the
 * main table inset and split the upper-right panel in two.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Drawing;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls
{
    public partial class PatientHistoryPluginGeneral : UserControl
    {
        private readonly int _practiceId;
        private readonly int _patientId;        
        private readonly IBillBroker _billBroker = BrokerFactory.GetBillBroker();
        private readonly IPatientBroker _patientBroker = BrokerFactory.GetPatientBroker();
        /// <summary>
        /// Null means not yet queried; the first read of IsPatientPortalActive fills it and later
        /// reads reuse it.
        /// </summary>
        private bool? _isPatientPortalActive = null;
        private decimal? patientBalance = null;
        public bool HasPatientBalance
        {
            get
            {
                // Queried only on the first read; a zero or negative balance then yields false.
                if(patientBalance == null)
                {
                    var patientBalaceResponse = _patientBroker.GetPatientTotalBalance(_patientId);
                    patientBalance = (decimal) patientBalaceResponse.Data.Tables["PATIENTTOTALBALANCE"].Rows[0]["balance"];
                }
                return patientBalance > 0;
            }
        }
        public bool IsPatientPortalActive
        {
            get
            {
                if (!_isPatientPortalActive.HasValue)
                {
                    _isPatientPortalActive = _billBroker.GetPortalPaymentsOn(_practiceId).Response;
                }
                return (bool)_isPatientPortalActive;
            }
        }
        public bool IsBusinessHours
        {
            get
            {
                // Not cached, so each read makes a new broker call.
                var practiceStatementFilterSettings =
                    _billBroker.GetPracticeStatementsDefaultFilters(_practiceId);
                return practiceStatementFilterSettings.Response.IsBusinessHours;
            }
        }
        public PatientHistoryPluginGeneral(int practiceId, int patientId)
        {
            _practiceId = practiceId;
            _patientId = patientId;
            // The ids must be set before the block below, since the portal and business-hours
            // lookups use _practiceId.
            InitializeComponent();

            if (Controllers.CustomerSettingsController.IsSendStatementsEnhancementsEnabled)
            {
                EmailAndPrintStatement.Visible = IsPatientPortalActive;
                EmailOnlyStatement.Visible = IsPatientPortalActive;
                PatientStatements.Visible = true;
                TextOnlyStatement.Visible = IsPatientPortalActive;
                // Inside this block, with the portal active, Text Only stays visible but disabled
                // outside business hours.
                TextOnlyStatement.Enabled = IsBusinessHours;
            }

            UIHelper.SpaceHorizontalToLabel(new[]{label17,label8,label6,label18,label11},
                new Control[] { CollectionCategory, LastDiagnosis, LastVisit, StatementNote, LastStatement, ProviderCombobox, StatusCombobox},10);
            UIHelper.SpaceHorizontalToLabel(label15,CollectionCategoriesComboBox,10);
            UIHelper.SpaceVertical(new Control[] { label17, label8, label11, label6, label8 }, 5);
            UIHelper.AlignHorizontal(new Dictionary<Control, Control> {
                { label17, CollectionCategory },
                { label18, StatementNote },
                { label11, LastDiagnosis },
                { label6, LastVisit },
                { label8, LastStatement },
            });
        }

        private void PatientHistoryGeneral_Resize(object sender, EventArgs e)
        {
            // Keeps the same margin on both sides; for example, with Top 3 and a height of 488,
            // the table gets a height of 482.
            mainTable.Width = Width - mainTable.Left * 2;
            mainTable.Height = Height - mainTable.Top * 2;
        }

        private void Event_StatusTransactionCombobox_VisibleChanged(object sender, EventArgs e)
        {
            // Both comboboxes share this handler, and each label follows the visibility of its own
            // combobox.
            TransactionTypeLabel.Visible = TransactionTypeCombobox.Visible;
            StatusLabel.Visible = StatusCombobox.Visible;
        }

        private void panelUpperRight_Resize(object sender, EventArgs e)
        {
            // For example, a width of 381 gives panelUpperRight1 a width of 190, and
            // panelUpperRight2 a Left of 191 and a width of 191.
            panelUpperRight1.Width = panelUpperRight.Width / 2;
            panelUpperRight2.Left = panelUpperRight1.Width + 1;
            panelUpperRight2.Width = panelUpperRight.Width - panelUpperRight1.Width;
        }

        private void PatientStatements_Click(object sender, EventArgs e)
        {
            var patientStatementsButton = (Button) sender;
            // Opens the menu just below the button's bottom-left corner, converted to screen
            // coordinates.
            var menuPosition = new Point(0, patientStatementsButton.Height);
            menuPosition = patientStatementsButton.PointToScreen(menuPosition);
            PatientStatementStrip.Show(menuPosition);
        }
    }
}
