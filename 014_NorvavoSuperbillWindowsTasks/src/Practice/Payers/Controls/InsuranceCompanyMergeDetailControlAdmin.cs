/*
 * Hosts three insurance-company detail sub-controls on a tab strip, one each on a General, Paper
 * Claims and Electronic Claims tab. The constructor builds the tabs and panels first and then
 * creates each sub-control and docks it into its panel. The Clearinghouses and AdjustmentCode
 * setters reach into those sub-controls to bind lookup data into their combo boxes, so they can
 * only be used after construction. The sub-controls are internal fields, so other code in the
 * assembly can read and fill them directly.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    public class InsuranceCompanyMergeDetailControlAdmin : TemplateFormControl
    {
        #region Class-Scope Declarations

        private Panel _generalPanel;
        private Panel _paperClaimsPanel;
        private Panel _electronicClaimsPanel;

        internal Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls.InsuranceCompanyDetailGeneral _general;
        internal Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls.InsuranceCompanyDetailPaperClaims _paperClaims;
        internal Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls.InsuranceCompanyDetailElectronicClaimsAdmin _electronicClaims;

        private TabStrip _tabs;

        #endregion

        public System.Data.DataView Clearinghouses
        {
            set
            {
                // Display and value members are set before DataSource, so the combo binds once
                // with the right columns instead of first showing the default text.
                _electronicClaims.ClearinghouseCombobox.DisplayMember = "ClearinghouseName";
                _electronicClaims.ClearinghouseCombobox.ValueMember = "ClearinghouseID";
                _electronicClaims.ClearinghouseCombobox.DataSource = value;
            }
        }

        /// <summary>
        /// A dataset with a table of adjustment codes and descriptions, will be bound to the combobox
        /// </summary>
        public System.Data.DataSet AdjustmentCode
        {
            set
            {
                System.Data.DataTable origDt = value.Tables[0];
                System.Data.DataTable dt = origDt.Copy();
                if (!dt.Columns.Contains("DisplayMember"))
                {
                    // This expression column joins the two fields for display; for example, Code
                    // "A1" and Description "Write-off" show as "A1 - Write-off".
                    dt.Columns.Add("DisplayMember", typeof(System.String), "Code+' - '+Description");
                }
                dt.Columns["Code"].AllowDBNull = true;

                _general.edtDefaultAdjustment.DataSource = dt;
                _general.edtDefaultAdjustment.DisplayMember = "DisplayMember";
                _general.edtDefaultAdjustment.ValueMember = "Code";

                System.Data.DataRow r = dt.NewRow();
                r["Code"] = System.DBNull.Value;
                r["Description"] = "<none>";
                dt.Rows.InsertAt(r, 0);
            }
        }

        public InsuranceCompanyMergeDetailControlAdmin()
        {
            this.InitializeComponent();

            _tabs = new TabStrip();
            _generalPanel = new Panel();
            _paperClaimsPanel = new Panel();
            _electronicClaimsPanel = new Panel();

            _generalPanel.Dock = DockStyle.Fill;
            _tabs.AddTab("General", _generalPanel);
            _tabs.AddTab("Paper Claims", _paperClaimsPanel);
            _tabs.AddTab("Electronic Claims", _electronicClaimsPanel);
            _tabs.Dock = DockStyle.Fill;

            DockPadding.All = 5;
            AddControl(_tabs);

            // The Init methods need the panels created above, because each adds its sub-control to
            // one of them.
            InitGeneral();
            InitPaperClaims();
            InitElectronicClaims();

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 408);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(824, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(824, 408);
            // 
            // InsuranceCompanyMergeDetailControlAdmin
            // 
            this.Name = "InsuranceCompanyMergeDetailControlAdmin";
            this.Size = new System.Drawing.Size(824, 424);
            this.ResumeLayout(false);

        }

        private void InitGeneral()
        {
            _general = new InsuranceCompanyDetailGeneral();
            _general.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_general);
        }

        private void InitPaperClaims()
        {
            _paperClaims = new InsuranceCompanyDetailPaperClaims();
            _paperClaims.Dock = DockStyle.Fill;
            _paperClaimsPanel.Controls.Add(_paperClaims);
        }

        private void InitElectronicClaims()
        {
            _electronicClaims = new InsuranceCompanyDetailElectronicClaimsAdmin(false);
            _electronicClaims.Dock = DockStyle.Fill;
            _electronicClaimsPanel.Controls.Add(_electronicClaims);
        }
    }
}
