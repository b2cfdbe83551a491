/*
 * Presents one clearinghouse payer row for editing and reports Save and Cancel clicks to its host.
 * Each data-source setter stores its value and calls BindData, which does nothing until all six
 * sources are non-null. The sources can therefore arrive in any order, and binding happens when
 * the last one is set. BindData fills the lookup combo boxes in the general-detail subcontrol,
 * then binds its fields to the payer row at the currency manager's position. The Save click only
 * raises Save, and SaveClearinghousePayerDetail is the separate call that commits the edit. The
 * Cancel click rolls back the row before raising Cancel.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls
{
    public class ClearinghousePayerDetailControl : TemplateFormControl
    {
        #region Controls

        private ClearinghousePayerDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private MessagePanel _messagePanel;
        #endregion

        public event EventHandler Save;
        public event EventHandler Cancel;

        #region Data Members

        /// <summary>
        /// Payer rows being edited; the row shown is the one at _payerCM.Position.
        /// </summary>
        private DataView _payerDV;
        /// <summary>
        /// Taken from this control's BindingContext for _payerDV. Its Position chooses the row, and
        /// its EndCurrentEdit and CancelCurrentEdit commit or discard pending edits.
        /// </summary>
        private CurrencyManager _payerCM;
        /// <summary>
        /// Stays -1 until BindPayerData reads ClearinghousePayerID from the current row.
        /// </summary>
        private int _payerID = -1;
        private object _clearinghouseData;
        private object _proxymedResponseLevelData;
        private object _proxymedPayerTypeData;
        private object _proxymedStateScopeData;
        /// <summary>
        /// One table feeds three EDI version combo boxes, so BindEdiVersion gives two of them
        /// separate binding contexts.
        /// </summary>
        private DataTable _ediVersionsData;

        #endregion

        #region DataSources

        /// <summary>
        ///		Sets the clearinghouse data source
        /// </summary>
        public object ClearinghouseDataSource
        {
            set
            {
                _clearinghouseData = value;
                BindData();
            }
        }

        /// <summary>
        ///		Sets the proxymed response level data source
        /// </summary>
        public object ProxymedResponseLevelDataSource
        {
            set
            {
                _proxymedResponseLevelData = value;
                BindData();
            }
        }

        /// <summary>
        ///		Sets the proxymed payer type data source
        /// </summary>
        public object ProxymedPayerTypeDataSource
        {
            set
            {
                _proxymedPayerTypeData = value;
                BindData();
            }
        }

        /// <summary>
        ///		Sets the proxymed state scope specific data source
        /// </summary>
        public object ProxymedStateScopeDataSource
        {
            set
            {
                _proxymedStateScopeData = value;
                BindData();
            }
        }

        /// <summary>
        ///		Sets the clearinghouse payer data source
        /// </summary>
        public DataView ClearinghousePayerDataSource
        {
            // Setting null stores null but keeps any earlier _payerCM, and it skips BindData.
            set
            {
                _payerDV = value;
                if ( _payerDV != null )
                {
                    // A DataView is a list, so BindingContext returns a CurrencyManager for it.
                    _payerCM = (CurrencyManager) BindingContext[ _payerDV ];
                    BindData();
                }
            }
        }

        public DataTable EDIVersionsDataSource
        {
            set
            {
                _ediVersionsData = value;
                BindData();
            }
        }

        /// <summary>
        /// Only changes the panel's text; the panel stays hidden until DisplayMessage is set to
        /// true.
        /// </summary>
        public string ErrorMessage
        {
            get { return _messagePanel.Message; }
            set
            {
                _messagePanel.Message = value;               
            }
        }

        public bool DisplayMessage
        {
            get { return _messagePanel.Visible; }
            set { _messagePanel.Visible = value; }
        }
        #endregion

        /// <summary>
        ///		Constructor
        /// </summary>
        public ClearinghousePayerDetailControl()
        {
            // The panel starts hidden and is docked to the top edge.
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            AddControl( _messagePanel );

            // Leaves 5 pixels of padding on every side of the hosted controls.
            DockPadding.All = 5;
            InitControls();

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += Event_Save;
            AddButton( _saveButton );

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += Event_Cancel;
            AddButton( _cancelButton );
        }

        private void InitControls()
        {
            _general = new ClearinghousePayerDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl( _general );
        }

        private void BindData()
        {
            // If any source is still null, binding waits for a later setter call.
            if ( _payerDV == null ||
                _clearinghouseData == null ||
                _proxymedResponseLevelData == null ||
                _proxymedPayerTypeData == null ||
                _proxymedStateScopeData == null ||
                _ediVersionsData == null)
            {
                return;
            }

            // Lookup lists and their ValueMember are set before BindPayerData, so its
            // SelectedValue bindings have items to match against.
            BindClearinghouseData();
            BindProxymedResponseLevelData();
            BindProxymedPayerTypeData();
            BindProxymedStateScopeData();
            BindEdiVersion();
            BindPayerData();

            //eClaims support is not allowed to be changed
            _general.SupportEClaimsCheckbox.Enabled = false;
        }

        private void BindClearinghouseData()
        {
            // DisplayMember and ValueMember are column or property names of the supplied source.
            _general.ClearinghouseComboBox.DataSource = _clearinghouseData;
            _general.ClearinghouseComboBox.DisplayMember = "ClearinghouseName";
            _general.ClearinghouseComboBox.ValueMember = "ClearinghouseID";
        }

        private void BindProxymedResponseLevelData()
        {
            _general.ResponseLevelComboBox.DataSource = _proxymedResponseLevelData;
            _general.ResponseLevelComboBox.DisplayMember = "Name";
            _general.ResponseLevelComboBox.ValueMember = "Code";
        }

        private void BindProxymedPayerTypeData()
        {
            _general.PayerTypeComboBox.DataSource = _proxymedPayerTypeData;
            _general.PayerTypeComboBox.DisplayMember = "Name";
            _general.PayerTypeComboBox.ValueMember = "Code";
        }

        private void BindProxymedStateScopeData()
        {
            _general.StateScopeComboBox.DataSource = _proxymedStateScopeData;
            _general.StateScopeComboBox.DisplayMember = "Name";
            _general.StateScopeComboBox.ValueMember = "Code";
        }

        private void BindEdiVersion()
        {
            // The claim combo keeps the inherited binding context.
            _general.comboClaimEdiVersion.DataSource = _ediVersionsData;
            _general.comboClaimEdiVersion.DisplayMember = "Name";
            _general.comboClaimEdiVersion.ValueMember = "EdiVersionID";

            // Without their own BindingContext, the three combos bound to the same table would
            // share one CurrencyManager, so picking a version in one combo would move the other
            // two.
            _general.comboEraEdiVersion.BindingContext = new BindingContext();
            _general.comboEraEdiVersion.DataSource = _ediVersionsData;
            _general.comboEraEdiVersion.DisplayMember = "Name";
            _general.comboEraEdiVersion.ValueMember = "EdiVersionID";

            _general.comboEligibilityEdiVersion.BindingContext = new BindingContext();
            _general.comboEligibilityEdiVersion.DataSource = _ediVersionsData;
            _general.comboEligibilityEdiVersion.DisplayMember = "Name";
            _general.comboEligibilityEdiVersion.ValueMember = "EdiVersionID";
        }

        private void BindPayerData()
        {
            // The DataView indexer returns the DataRowView at the current position, and the column
            // value is cast to int. For example, Position 0 reads the ID of the view's first row.
            _payerID = (int) _payerDV[ _payerCM.Position ][ "ClearinghousePayerID" ];

            // "Text" binds text fields, "SelectedValue" binds combos to the lookup's ValueMember,
            // and "ObjectValue" binds the checkbox controls. The fourth argument names the payer
            // column.
            AddBinding( _general.PayerName, "Text", _payerDV, "Name" );
            AddBinding( _general.PayerNumber, "Text", _payerDV, "PayerNumber" );
            AddBinding( _general.ClearinghouseComboBox, "SelectedValue", _payerDV, "ClearinghouseID" );
            AddBinding( _general.ParticipatesCheckbox, "ObjectValue", _payerDV, "IsParticipating" );
            AddBinding( _general.RequiresEnrollmentCheckbox, "ObjectValue", _payerDV, "IsEnrollmentRequired" );
            AddBinding( _general.RequiresProviderIDCheckbox, "ObjectValue", _payerDV, "IsProviderIdRequired" );
            AddBinding( _general.RequiresTestCheckbox, "ObjectValue", _payerDV, "IsTestRequired" );
            AddBinding( _general.SupportEligibilityCheckbox, "ObjectValue", _payerDV, "SupportsPatientEligibilityRequests" );
            // This checkbox is still bound so it shows the value, but BindData disables it
            // afterward.
            AddBinding( _general.SupportEClaimsCheckbox, "ObjectValue", _payerDV, "EclaimsSupported" );
            AddBinding( _general.SupportERACheckbox, "ObjectValue", _payerDV, "EraSupported" );
            AddBinding( _general.EClaimsAgreementUrl, "Text", _payerDV, "EclaimsAgreementUrl" );
            AddBinding( _general.ERAAgreementUrl, "Text", _payerDV, "EraAgreementUrl" );
            AddBinding( _general.EligibilityAgreementUrl, "Text", _payerDV, "EligibilityAgreementUrl" );
            AddBinding( _general.ResponseLevelComboBox, "SelectedValue", _payerDV, "ResponseLevel" );
            AddBinding( _general.PayerTypeComboBox, "SelectedValue", _payerDV, "PayerType" );
            AddBinding( _general.StateScopeComboBox, "SelectedValue", _payerDV, "StateSpecific" );
            AddBinding( _general.LastUpdated, "Text", _payerDV, "ModifiedDate" );
            AddBinding( _general.Notes, "Text", _payerDV, "Notes" );
            AddBinding( _general.TransmittedName, "Text", _payerDV, "NameTransmitted" );
            AddBinding( _general.SupportsSecondaryElectronicBilling, "ObjectValue", _payerDV, "SupportsSecondaryElectronicBilling" );
            AddBinding( _general.SupportsCoordinationOfBenefits, "ObjectValue", _payerDV, "SupportsCoordinationOfBenefits" );
            // The three EDI version columns are bound to the three combos that BindEdiVersion
            // filled from the same table.
            AddBinding( _general.comboClaimEdiVersion, "SelectedValue", _payerDV, "ClaimEdiVersionID" );
            AddBinding( _general.comboEraEdiVersion, "SelectedValue", _payerDV, "RemitEdiVersionID" );
            AddBinding( _general.comboEligibilityEdiVersion, "SelectedValue", _payerDV, "EligibilityEdiVersionID" );
            AddBinding( _general.ActiveCheckbox, "ObjectValue", _payerDV, "Active" );
        }

        /// <summary>
        /// Pushes pending control values into the current row and ends its edit; the change stays
        /// in the DataView. It needs ClearinghousePayerDataSource to have been set, because
        /// _payerCM is null until then.
        /// </summary>
        public void SaveClearinghousePayerDetail()
        {
            _payerCM.EndCurrentEdit();
        }

        /// <summary>
        /// Only notifies the host; nothing is committed here.
        /// </summary>
        private void Event_Save( object sender, EventArgs args )
        {
            if ( Save != null )
            {
                Save( this, EventArgs.Empty );
            }
        }

        private void Event_Cancel( object sender, EventArgs args )
        {
            // Discards pending edits on the current row before Cancel is raised, so handlers see
            // the row's earlier values.
            _payerCM.CancelCurrentEdit();

            if ( Cancel != null )
            {
                Cancel( this, EventArgs.Empty );
            }
        }
    }
}
