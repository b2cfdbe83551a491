/*
 * Hosts a set of claim transaction editor controls and shows one at a time, docked to fill the
 * pane. The constructor builds every control once in RegisterControls and files each into
 * mode-specific lists. It also wires private broadcast events, so each public Update method fans
 * claim, payment and code data out to every subscribed control. The mode flags are static on
 * ClaimBrowserTransactionControlBase, so every pane and control shares them; SetMode changes them
 * and swaps the displayed control. Selection, apply, cancel, select-payment and show-details
 * events raised by the controls are routed up through the pane's own public events.
 * RegisterControls ends by displaying the apply-payment control, so _curentControl is set before
 * any public method runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimBrowserTransactionPane : UserControl
	{
		/// <summary>
		/// Passed to the constructor of each transaction control built in RegisterControls.
		/// </summary>
		private int _practiceId;
		/// <summary>
		/// Shared with each control and, when isSet, turned into the "Books Last Closed" label text
		/// in RegisterControls.
		/// </summary>
		private ClosingTheBooksDate _closingTheBooksDate;

		#region Events

		/// <summary>
		/// Raised by btnApply_Click with this pane as its argument; a true return resets the
		/// displayed control's form.
		/// </summary>
		public event ApplyTransactionEvent ApplyTransaction;
		/// <summary>
		/// Re-raised with this pane as sender; a control's SelectPayment is wired here only when
		/// the user holds the EnterVoucherPayments permission.
		/// </summary>
		public event EventHandler SelectPayment;
		/// <summary>
		/// Receives a payment ID of 1 or more read from the sending control; wiring needs the
		/// PaymentDetailManyToMany permission.
		/// </summary>
		public event IntEventHandler ShowPaymentDetails;
		/// <summary>
		/// Raised when the displayed control raises its own Cancel event.
		/// </summary>
		public event EventHandler HideTransactionPane;

		#endregion

		/// <summary>
		/// Set to false by the constructor when Browser is false; AddTransactionControl then strips
		/// each control's panel border.
		/// </summary>
		private bool _borders = true;

		/// <summary>
		/// Holds the pane's own Apply and Cancel buttons and starts hidden (see
		/// InitializeComponent).
		/// </summary>
		private Panel pnlButtons;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The control currently docked in the pane. It is null only until RegisterControls ends,
		/// and the public methods dereference it without a null check.
		/// </summary>
		private ClaimBrowserTransactionControlBase _curentControl;
		private Button _btnCancel;
		private Button _btnApply;

		/// <summary>
		/// These read static flags, so their values are the same for every pane in the process and
		/// can change whenever any pane calls SetMode.
		/// </summary>
		public bool SettledClaimMode
		{
			get { return ClaimBrowserTransactionControlBase.SettledClaimMode; }
		}

		public bool BulkMode
		{
			get { return ClaimBrowserTransactionControlBase.BulkMode; }
		}

		public bool UnCollectibleMode
		{
			get { return ClaimBrowserTransactionControlBase.UnCollectibleMode; }
		}

		public bool CollectibleMode
		{
			get { return ClaimBrowserTransactionControlBase.CollectibleMode; }
		}

		// transactions control events
		#region Events

		private delegate void UpdateCurrentClaimEvent(int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance);
		/// <summary>
		/// Private broadcast events: RegisterControls subscribes the matching handlers of chosen
		/// controls, and the UpdateControl methods raise them so that one call reaches all of those
		/// controls.
		/// </summary>
		private event UpdateCurrentClaimEvent UpdateCurrentClaim;

		private delegate void UpdatePaymentInfoEvent(int paymentID, DateTime postingDate, string description, decimal unapplied);
		private event UpdatePaymentInfoEvent UpdatePaymentInfo;

		private delegate void SetTransactionListEvent(ArrayList transactioinList, ArrayList transactioinListBulkMode, ArrayList settledClaimTransactionList, ArrayList settledClaimTransactionListBulkMode, ArrayList noResponse, ArrayList unCollectibleClaimTransactionList, ArrayList collectibleClaimTransactionList);
		/// <summary>
		/// Carries all seven sorted lists; every control subscribes in AddTransactionControl.
		/// </summary>
		private event SetTransactionListEvent SetTransactionList;

		private delegate void SetAssignmentCodesEvent(DataView dvAssignmentCodes);
		private event SetAssignmentCodesEvent SetAssignmentCodes;

		private delegate void SetAdjustmentCodesEvent(DataView dvAdjustmentCodes);
		private event SetAdjustmentCodesEvent SetAdjustmentCodes;

		private delegate void SetSettlementCodesEvent(DataView dvSettlementCodes);
		private event SetSettlementCodesEvent SetSettlementCodes;

		private delegate void SetPaymentSourceCodesEvent(DataView dvPaymentSourceCode);
		private event SetPaymentSourceCodesEvent SetPaymentSourceCodes;

		private delegate void SetAdjustmentReasonCodesEvent(DataView dvAdjustmentReasonCodes);
		private event SetAdjustmentReasonCodesEvent SetAdjustmentReasonCodes;

		#endregion

		/// <summary>
		/// Each list is the subset of registered controls picked by AddTransactionControl's flags,
		/// so one control can appear in several lists. UpdateControlsTransactionList sorts the
		/// lists and hands them to every control.
		/// </summary>
		private ArrayList _controlList = new ArrayList();
		private ArrayList _controlListBulkMode = new ArrayList();
		private ArrayList _settledClaimControlList = new ArrayList();
		private ArrayList _settledClaimControlListBulkMode = new ArrayList();
		/// <summary>
		/// A superset of _controlList: it takes every control registered with the normal flag,
		/// including follow-up, which _controlList excludes.
		/// </summary>
		private ArrayList _controlListNoResponseOrPending = new ArrayList();

		private ArrayList _unCollectibleControlList = new ArrayList();
		private ArrayList _collectibleControlList = new ArrayList();

		/// <summary>
		/// With Browser false the pane drops its borders and shifts 5 pixels left. The two fields
		/// must be stored before RegisterControls, because every control is constructed from them.
		/// </summary>
		public ClaimBrowserTransactionPane( int PracticeID, ClosingTheBooksDate closingTheBooksDate, bool Browser = true )
		{
			if (Browser==false)
			{
				_borders = false;
				this.Left = -5;
			}

			_practiceId = PracticeID;
			_closingTheBooksDate = closingTheBooksDate;
			InitializeComponent();

			RegisterControls();
		}

		#region Public Methods

		/// <summary>
		/// Callers must pass all six flags; any difference from the current static values triggers
		/// a switch. The target control is read from the displayed control's SelectedTransaction
		/// while the new flags are in force. The old flags are briefly restored while the target is
		/// told which control it came from, and then the new flags are set again.
		/// </summary>
		public void SetMode( bool bulkMode, bool settledClaimMode, bool noResponseOrPendingMode, bool denialMode, bool unCollectibleMode, bool collectibleMode )
		{
			// When all six flags already match, nothing happens: the displayed control and its
			// form stay as they are.
			if( ( bulkMode != ClaimBrowserTransactionControlBase.BulkMode ) || ( settledClaimMode != ClaimBrowserTransactionControlBase.SettledClaimMode ) ||
				( ClaimBrowserTransactionControlBase.NoResponseOrPendingMode != noResponseOrPendingMode ) || (ClaimBrowserTransactionControlBase.DenialMode != denialMode) || (unCollectibleMode != ClaimBrowserTransactionControlBase.UnCollectibleMode) || (collectibleMode != ClaimBrowserTransactionControlBase.CollectibleMode) )
			{
				bool oldBulkMode = ClaimBrowserTransactionControlBase.BulkMode;
				bool oldSettledClaimMode = ClaimBrowserTransactionControlBase.SettledClaimMode;
				bool oldnoResponseOrPending = ClaimBrowserTransactionControlBase.NoResponseOrPendingMode;
				bool olddenialMode = ClaimBrowserTransactionControlBase.DenialMode;
				bool oldCollectibleMode = ClaimBrowserTransactionControlBase.CollectibleMode;
				bool oldUnCollectibleMode = ClaimBrowserTransactionControlBase.UnCollectibleMode;

				ClaimBrowserTransactionControlBase.BulkMode = bulkMode;
				ClaimBrowserTransactionControlBase.SettledClaimMode = settledClaimMode;
				ClaimBrowserTransactionControlBase.NoResponseOrPendingMode = noResponseOrPendingMode;
				ClaimBrowserTransactionControlBase.DenialMode = denialMode;
				ClaimBrowserTransactionControlBase.UnCollectibleMode = unCollectibleMode;
				ClaimBrowserTransactionControlBase.CollectibleMode = collectibleMode;

				// The cast requires SelectedTransaction to be a ClaimBrowserTransactionControlBase
				// or null.
				ClaimBrowserTransactionControlBase selected = (ClaimBrowserTransactionControlBase)_curentControl.SelectedTransaction;
				if( selected != null )
				{
					// get current selection according to bulkMode = old settings
					ClaimBrowserTransactionControlBase.BulkMode = oldBulkMode;
					ClaimBrowserTransactionControlBase.SettledClaimMode = oldSettledClaimMode;
					ClaimBrowserTransactionControlBase.NoResponseOrPendingMode = oldnoResponseOrPending;
					ClaimBrowserTransactionControlBase.DenialMode = olddenialMode;
					ClaimBrowserTransactionControlBase.UnCollectibleMode = oldUnCollectibleMode;
					ClaimBrowserTransactionControlBase.CollectibleMode = oldCollectibleMode;
					selected.SelectedTransaction = _curentControl;
					ClaimBrowserTransactionControlBase.BulkMode = bulkMode;
					ClaimBrowserTransactionControlBase.SettledClaimMode = settledClaimMode;
					ClaimBrowserTransactionControlBase.NoResponseOrPendingMode = noResponseOrPendingMode;
					ClaimBrowserTransactionControlBase.DenialMode = denialMode;
					ClaimBrowserTransactionControlBase.UnCollectibleMode = unCollectibleMode;
					ClaimBrowserTransactionControlBase.CollectibleMode = collectibleMode;
					// This resets the outgoing control's form without focus; DisplayControl then
					// resets the incoming one.
					_curentControl.ResetForm( false );
				}
				// When selected is null, DisplayControl returns at once, so the old control stays
				// displayed while the new flags remain set.
				DisplayControl( selected, false );
			}
		}

		/// <summary>
		/// Each public Update method forwards to a private raiser that does nothing when no control
		/// subscribed to that event.
		/// </summary>
		public void UpdatePayment( int paymentID, DateTime postingDate, string description, decimal unapplied )
		{
			UpdateControlPayment( paymentID, postingDate, description, unapplied );
		}

		public void UpdateAssignmentCodes( DataView dvAssignmentCodes )
		{
			UpdateControlAssignmentCodes( dvAssignmentCodes );
		}

		/// <summary>
		/// The same view also goes to the settlement-code subscribers, because
		/// UpdateControlAdjustmentCodes raises both events.
		/// </summary>
		public void UpdateAdjustmentCodes( DataView data )
		{
			UpdateControlAdjustmentCodes( data );
		}

		public void UpdateAdjustmentReasonCodes( DataView data )
		{
			UpdateControlAdjustmentReasonCodes( data );
		}

		public void UpdatePaymentSourceCodes( DataView dvPaymentSourceCodes )
		{
			UpdateControlPaymentSourceCodes( dvPaymentSourceCodes );
		}

		public void UpdateCurrentClaimInfo( int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance )
		{
			UpdateControlCurrentClaimInfo( ID, claimCreationDate, claimFirstBillDate, claimBalance );
		}

		//programatically create ClaimTransaction's from the details from each control that has
		//a condition set.
		public ClaimTransaction[] GetCurrentTransactions()
		{
			// Only the displayed control contributes; the other registered controls are not asked
			// for details.
			return _curentControl.GetTransactionDetails();
		}

		/// <summary>
		/// The name is looked up in the settled list when SettledClaimMode is on, otherwise in the
		/// no-response/pending list, which holds every normal control. The bulk lists are never
		/// searched here. An unknown name yields null, and DisplayControl ignores null, so the
		/// display is unchanged.
		/// </summary>
		public void DisplayTransactionControl( string controlType )
		{ 
			if( SettledClaimMode )
				DisplayControl( GetMatchingTransactionControl( _settledClaimControlList, controlType ) );
				//Since the claimBrowserTransactionPane is used both in the RemitViewer and the UI we have to treat it diferently
			else
				DisplayControl( GetMatchingTransactionControl( _controlListNoResponseOrPending, controlType ) );
		}

		/// <summary>
		/// Both lists are filled only when the uncollectible feature check passed during
		/// construction; otherwise the lookup returns null and nothing changes.
		/// </summary>
		public void DisplayUnCollectibleTransactionControl(string controlType)
		{
			if(UnCollectibleMode)
				DisplayControl(GetMatchingTransactionControl(_unCollectibleControlList, controlType));
			else
				DisplayControl(GetMatchingTransactionControl(_collectibleControlList, controlType));
		}

		/// <summary>
		/// Ignored unless CollectibleMode is set; the value is passed to whichever control is
		/// displayed.
		/// </summary>
		public void SetSettlementCodesDefault(string settlementCode)
		{
			if (CollectibleMode)
			{
				_curentControl.SetDefaultComboboxValue(settlementCode);
			}
		}

		#endregion

		/// <summary>
		/// Builds each control, wires it to the private broadcast events and the relay handlers,
		/// files it into lists, then broadcasts the lists and shows apply payment.
		/// </summary>
		private void RegisterControls()
		{
			// add controls to the display index

			bool hasListPaymentPermission = SystemSettingsController.HasPermission(SecurityPermission.EnterVoucherPayments);
			bool showPaymentDetails = SystemSettingsController.HasPermission(SecurityPermission.PaymentDetailManyToMany);
			bool hasOverridePermission = SystemSettingsController.HasPermission(SecurityPermission.OverrideClosingDate);

			// Yields an empty string when the closing date is not set, leaving each closing-date
			// label blank.
			string closingBooksDate =
				(_closingTheBooksDate.isSet? "Books Last Closed:\r\n"+ _closingTheBooksDate.ToString(): "");

			ClaimBrowserTransactionApplyAndAdjust applyAndAdjust = new ClaimBrowserTransactionApplyAndAdjust(_practiceId, _closingTheBooksDate);
			applyAndAdjust._lblClosingDate.Text = closingBooksDate;
			// Without the permission, the payment button is disabled as well as left unwired.
			if( hasListPaymentPermission == true )
				applyAndAdjust.SelectPayment += new EventHandler( ApplyAdjust_SelectPayment );
			else
				applyAndAdjust._btnPayment.Enabled = false;
			if( showPaymentDetails == true )
				applyAndAdjust.ShowPaymentDetails += new EventHandler( ApplyAdjust_ShowPaymentDetails );
			else
				applyAndAdjust._linkPayment.Enabled = false;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( applyAndAdjust.UpdateCurrentClaim );
			UpdatePaymentInfo += new UpdatePaymentInfoEvent( applyAndAdjust.UpdatePaymentInfo );
			SetAssignmentCodes += new SetAssignmentCodesEvent( applyAndAdjust.SetAssignmentCodes );
			SetAdjustmentCodes += new SetAdjustmentCodesEvent( applyAndAdjust.SetAdjustmentCodes );
			SetAdjustmentReasonCodes += new SetAdjustmentReasonCodesEvent(applyAndAdjust.SetAdjustmentReasonCodes);
			// The flags are, in order: normal, normal bulk, settled, settled bulk, exclude from
			// _controlList, uncollectible and collectible. Here only normal is set, so the control
			// joins _controlList and _controlListNoResponseOrPending.
			AddTransactionControl( applyAndAdjust, true, false, false, false, false, false, false );

			ClaimBrowserTransactionApplyPayment applyPayment = new ClaimBrowserTransactionApplyPayment(_practiceId, _closingTheBooksDate);
			applyPayment._lblClosingDate.Text = closingBooksDate;
			if( hasListPaymentPermission == true )
				applyPayment.SelectPayment += new EventHandler( Payment_SelectPayment );
			else
				applyPayment._btnPayment.Enabled = false;
			if( showPaymentDetails == true )
				applyPayment.ShowPaymentDetails += new EventHandler( Payment_ShowPaymentDetails );
			else
				applyPayment._linkPayment.Enabled = false;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( applyPayment.UpdateCurrentClaim );
			UpdatePaymentInfo += new UpdatePaymentInfoEvent( applyPayment.UpdatePaymentInfo );
			SetAssignmentCodes += new SetAssignmentCodesEvent( applyPayment.SetAssignmentCodes );
			AddTransactionControl( applyPayment, true, false, false, false, false, false, false );

			ClaimBrowserTransactionAdjustment adjustment = new ClaimBrowserTransactionAdjustment(_practiceId, _closingTheBooksDate);
			adjustment._lblClosingDate.Text = closingBooksDate;
			if( hasListPaymentPermission == true )
				adjustment.SelectPayment += new EventHandler( Adjustment_SelectPayment );
			else
				adjustment._btnPayment.Enabled = false;
			if( showPaymentDetails == true )
				adjustment.ShowPaymentDetails += new EventHandler( Adjustment_ShowPaymentDetails );
			else
				adjustment._linkPayment.Enabled = false;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( adjustment.UpdateCurrentClaim );
			UpdatePaymentInfo += new UpdatePaymentInfoEvent( adjustment.UpdatePaymentInfo );
			SetAssignmentCodes += new SetAssignmentCodesEvent( adjustment.SetAssignmentCodes );
			SetAdjustmentCodes += new SetAdjustmentCodesEvent( adjustment.SetAdjustmentCodes );
			SetAdjustmentReasonCodes += new SetAdjustmentReasonCodesEvent( adjustment.SetAdjustmentReasonCodes );
			AddTransactionControl( adjustment, true, false, false, false, false, false, false );

			// This control reuses the Adjustment relay handlers for selecting a payment and
			// showing payment details.
			ClaimBrowserTransactionPRCopayTransfer prCopayTransfer = new ClaimBrowserTransactionPRCopayTransfer(_practiceId, _closingTheBooksDate);
			prCopayTransfer._lblClosingDate.Text = closingBooksDate;
			if (hasListPaymentPermission == true)
				prCopayTransfer.SelectPayment += new EventHandler(Adjustment_SelectPayment);
			else
				prCopayTransfer._btnPayment.Enabled = false;
			if (showPaymentDetails == true)
				prCopayTransfer.ShowPaymentDetails += new EventHandler(Adjustment_ShowPaymentDetails);
			else
				prCopayTransfer._linkPayment.Enabled = false;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent(prCopayTransfer.UpdateCurrentClaim);
			UpdatePaymentInfo += new UpdatePaymentInfoEvent(prCopayTransfer.UpdatePaymentInfo);
			AddTransactionControl( prCopayTransfer, true, false, false, false, false, false, false );

			ClaimBrowserTransactionTransfer transfer = new ClaimBrowserTransactionTransfer(_practiceId, _closingTheBooksDate);
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( transfer.UpdateCurrentClaim );
			SetAssignmentCodes += new SetAssignmentCodesEvent( transfer.SetAssignmentCodes );
			// Transfer, rebill, note, settle and void are filed in both the normal and the
			// normal-bulk lists.
			AddTransactionControl( transfer, true, true, false, false, false, false, false );

			ClaimBrowserTransactionRebill rebill = new ClaimBrowserTransactionRebill(_practiceId, _closingTheBooksDate);
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( rebill.UpdateCurrentClaim );
			AddTransactionControl( rebill, true, true, false, false, false, false, false );

			ClaimBrowserTransactionNote note = new ClaimBrowserTransactionNote(_practiceId, _closingTheBooksDate);
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( note.UpdateCurrentClaim );
			AddTransactionControl( note, true, true, false, false, false, false, false );

			ClaimBrowserTransactionSettle settle = new ClaimBrowserTransactionSettle(_practiceId, _closingTheBooksDate);
			settle._lblClosingDate.Text = closingBooksDate;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( settle.UpdateCurrentClaim );
			SetSettlementCodes += new SetSettlementCodesEvent( settle.SetSettlementCodes );
			AddTransactionControl( settle, true, true, false, false, false, false, false );

			// Both controls exist only for a customer that passes the IsKMBCustomer check and has
			// this feature flag enabled; otherwise their two lists stay empty.
			if (CustomerSettingsController.IsKMBCustomer && CustomerSettingsController.IsFeatureEnabled("dark-feature.kmb.uncollectible-claims"))
			{
				ClaimBrowserTransactionUncollectible uncollectible = new ClaimBrowserTransactionUncollectible(_practiceId, _closingTheBooksDate);
				uncollectible._lblClosingDate.Text = closingBooksDate;
				UpdateCurrentClaim += new UpdateCurrentClaimEvent(uncollectible.UpdateCurrentClaim);
				SetAdjustmentCodes += new SetAdjustmentCodesEvent(uncollectible.SetAdjustmentCodes);
				// Filed only in the uncollectible list, so it can be reached only through
				// DisplayUnCollectibleTransactionControl with UnCollectibleMode set.
				AddTransactionControl(uncollectible, false, false, false, false, false, true, false);

				ClaimBrowserTransactionCollectible collectible = new ClaimBrowserTransactionCollectible(_practiceId, _closingTheBooksDate);
				collectible._lblClosingDate.Text = closingBooksDate;
				SetAdjustmentCodes += new SetAdjustmentCodesEvent(collectible.SetAdjustmentCodes);
				AddTransactionControl(collectible, false, false, false, false, false, false, true);
			}

			ClaimBrowserTransactionVoid void_ = new ClaimBrowserTransactionVoid(_practiceId, _closingTheBooksDate);
			void_._lblClosingDate.Text = closingBooksDate;
			// The override checkbox is shown only to users holding the OverrideClosingDate
			// permission.
			void_.overrideCheckBox.Visible = hasOverridePermission;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( void_.UpdateCurrentClaim );
			AddTransactionControl( void_, true, true, false, false, false, false, false );

			ClaimBrowserTransactionReopen reopen = new ClaimBrowserTransactionReopen(_practiceId, _closingTheBooksDate);
			reopen._lblClosingDate.Text = closingBooksDate;
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( reopen.UpdateCurrentClaim );
			// Reopen is filed only in the settled list, so DisplayTransactionControl finds it only
			// in SettledClaimMode.
			AddTransactionControl( reopen, false, false, true, false, false, false, false );

			ClaimBrowserTransactionFollowup followup = new ClaimBrowserTransactionFollowup(_practiceId, _closingTheBooksDate);
			UpdateCurrentClaim += new UpdateCurrentClaimEvent( followup.UpdateCurrentClaim );
			// The fifth flag keeps follow-up in _controlListNoResponseOrPending and the bulk list
			// but out of _controlList.
			AddTransactionControl( followup, true, true, false, false, true, false, false );

			// This must follow the last AddTransactionControl: it sorts and broadcasts the lists
			// once, and a control subscribed later would never receive them.
			UpdateControlsTransactionList();

			// Makes apply payment the first displayed control, with focus, which is what leaves
			// _curentControl non-null after construction.
			DisplayControl( applyPayment );
		}

		/// <summary>
		/// keep track of each individual control, we want to keep track of the current ones
		/// since the initialized.
		/// </summary>
		private void AddTransactionControl( ClaimBrowserTransactionControlBase control,
			bool normalClaimControlList, bool normalClaimControlListBulkMode, bool settledClaimControlList, bool settledClaimControlListBulkMode, bool noResponseOrPendingMode, bool unCollectibleClaimControlList, bool collectibleClaimControlList )
		{
 
			// Uses _borders, which the constructor has already set before this runs.
			if (_borders==false)
			{
				control.panel1.BorderStyle = BorderStyle.None;
			}

			// A normal control always joins the no-response/pending list. It joins _controlList
			// only when the fifth flag is false; for example, follow-up passes true and is left
			// out.
			if( normalClaimControlList == true)
			{
				_controlListNoResponseOrPending.Add(control);
				if (noResponseOrPendingMode == false)
				{
					_controlList.Add( control );
				}
			}
			if( normalClaimControlListBulkMode == true )
				_controlListBulkMode.Add( control );

			if( settledClaimControlList == true )
				_settledClaimControlList.Add( control );
			if( settledClaimControlListBulkMode == true )
				_settledClaimControlListBulkMode.Add( control );

			if (unCollectibleClaimControlList == true)
				_unCollectibleControlList.Add(control);
			if (collectibleClaimControlList == true)
				_collectibleControlList.Add(control);

			// add control to the display
			control.Dock = DockStyle.Fill; 

			// events
			SetTransactionList += new SetTransactionListEvent( control.SetTransactionList );
			// Selection changes, Apply and Cancel from every control route back into this pane.
			// The control's Apply runs the same handler as the pane's Apply button.
			control.TransactionSelectionChanged += new EventHandler( Event_TransactionChanged );
			control.Apply += new EventHandler( btnApply_Click ); 
			control.Cancel += new EventHandler( Event_ClaimTransactionControl_Cancel );
			// Each control starts with a cleared form before any data is broadcast to it.
			control.ClearForm();
		}

		private ClaimBrowserTransactionControlBase GetMatchingTransactionControl( ArrayList controls, string controlName )
		{
			foreach( ClaimBrowserTransactionControlBase control in controls )
			{
				// The text after the leading number and " - " in the control's ToString is
				// compared with controlName, ignoring case; for example, "7 - Note" gives "Note",
				// which matches "note". The first match in the list's sorted order wins.
				string conName = Regex.Match( control.ToString(), @"\d+ - (.*)" ).Groups[1].Value;
				if( conName.Equals(controlName, StringComparison.OrdinalIgnoreCase) )
					return control;
			}

			return null;
		}

		#region Display related methods

		private void DisplayControl( ClaimBrowserTransactionControlBase control )
		{
			// The one-argument overload always gives the new control focus.
			DisplayControl( control, true );
		}

		private void DisplayControl( ClaimBrowserTransactionControlBase control, bool setFocus )
		{
			// A null control (no match) or the control already shown causes no swap and no form
			// reset.
			if( control == null || control == _curentControl )
				return;

			//keep track of old control
			ClaimBrowserTransactionControlBase oldControl = _curentControl;

			//set current to one just passed in
			_curentControl = control;

			//add the new control
			this.Controls.Add( control );

			//remove old control
			if( oldControl != null )
				this.Controls.Remove( oldControl );

			// The form is reset after the swap and then repositioned, so the control lays itself
			// out while in the pane.
			_curentControl.ResetForm( setFocus );
			_curentControl.RepositionControls();
		}

		private void Event_TransactionChanged( object sender, System.EventArgs e )
		{
			if( sender == null )
				return;

			ClaimBrowserTransactionControlBase control = (ClaimBrowserTransactionControlBase)sender;
			// Whatever the sender now reports as selected is displayed without taking focus; a
			// null selection is ignored by DisplayControl.
			DisplayControl( (ClaimBrowserTransactionControlBase)control.SelectedTransaction, false );
		}

		private void Event_ClaimTransactionControl_Cancel( object sender, System.EventArgs e )
		{
			// This only asks the host to hide the pane; unlike btnCancel_Click, it does not clear
			// the form.
			if (null!=this.HideTransactionPane)
				this.HideTransactionPane(this, e);
		}

		#endregion

		#region For Pass Events

		/// <summary>
		/// The three select-payment relays are identical: each replaces the control as sender with
		/// this pane.
		/// </summary>
		private void Adjustment_SelectPayment( object sender, EventArgs e )
		{
			if( SelectPayment != null )
				SelectPayment( this, e );
		}

		private void Payment_SelectPayment( object sender, EventArgs e )
		{
			if( SelectPayment != null )
				SelectPayment( this, e );
		}

		private void ApplyAdjust_SelectPayment( object sender, EventArgs e )
		{
			if( SelectPayment != null )
				SelectPayment( this, e );
		}

		private void Adjustment_ShowPaymentDetails( object sender, EventArgs e )
		{
			// PaymentId is read only when the sender is a ClaimBrowserTransactionAdjustment; any
			// other sender leaves 0. IDs below 1 are dropped, so PaymentId 0 raises nothing.
			ClaimBrowserTransactionAdjustment control = sender as ClaimBrowserTransactionAdjustment;
			int paymentID = 0;
			if( control != null ) { paymentID = control.PaymentId; }
			if( paymentID < 1 )
				return;

			if( ShowPaymentDetails != null )
				ShowPaymentDetails( paymentID );
		}

		private void Payment_ShowPaymentDetails( object sender, EventArgs e )
		{
			// Same rule as the adjustment relay, but the sender must be a
			// ClaimBrowserTransactionApplyPayment.
			ClaimBrowserTransactionApplyPayment control = sender as ClaimBrowserTransactionApplyPayment;
			int paymentID = 0;
			if( control != null ) { paymentID = control.PaymentId; }
			if( paymentID < 1 )
				return;

			if( ShowPaymentDetails != null )
				ShowPaymentDetails( paymentID );
		}

		private void ApplyAdjust_ShowPaymentDetails( object sender, EventArgs e )
		{
			// Same rule again, for a ClaimBrowserTransactionApplyAndAdjust sender.
			ClaimBrowserTransactionApplyAndAdjust control = sender as ClaimBrowserTransactionApplyAndAdjust;
			int paymentID = 0;
			if( control != null ) { paymentID = control.PaymentId; }
			if( paymentID < 1 )
				return;

			if( ShowPaymentDetails != null )
				ShowPaymentDetails( paymentID );
		}

		private void UpdateControlsTransactionList()
		{
			// Every list is sorted with the same comparer before being sent out, so the controls
			// all receive consistently ordered lists.
			IComparer comp = new ClaimBrowserTransactionControlComparer();
			_controlList.Sort( comp );
			_controlListBulkMode.Sort( comp );
			_settledClaimControlList.Sort( comp );
			_settledClaimControlListBulkMode.Sort( comp );
			_controlListNoResponseOrPending.Sort( comp );

			_unCollectibleControlList.Sort(comp);
			_collectibleControlList.Sort(comp);

			if( SetTransactionList != null )
				SetTransactionList( _controlList, _controlListBulkMode, _settledClaimControlList, _settledClaimControlListBulkMode, _controlListNoResponseOrPending, _unCollectibleControlList, _collectibleControlList );
		}

		private void UpdateControlPayment( int paymentID, DateTime postingDate, string description, decimal unapplied )
		{
			if( UpdatePaymentInfo != null )
				UpdatePaymentInfo( paymentID, postingDate, description, unapplied );
		}

		private void UpdateControlAssignmentCodes( DataView dvAssignmentCodes )
		{
			if( SetAssignmentCodes != null )
				SetAssignmentCodes( dvAssignmentCodes );
		}

		private void UpdateControlAdjustmentCodes( DataView data )
		{
			// One view feeds both events: adjustment-code subscribers and the settle control's
			// settlement codes receive the same data.
			if( SetAdjustmentCodes != null )
				SetAdjustmentCodes( data );
			if( SetSettlementCodes != null )
				SetSettlementCodes( data );
		}

		private void UpdateControlAdjustmentReasonCodes( DataView data )
		{
			if( SetAdjustmentReasonCodes != null )
				SetAdjustmentReasonCodes( data );
		}

		private void UpdateControlPaymentSourceCodes( DataView data )
		{
			if( SetPaymentSourceCodes != null )
				SetPaymentSourceCodes( data );
		}

		/// <summary>
		/// The claim ID, dates and balance reach every control that subscribed to
		/// UpdateCurrentClaim in RegisterControls.
		/// </summary>
		private void UpdateControlCurrentClaimInfo( int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance )
		{
			if( UpdateCurrentClaim != null )
				UpdateCurrentClaim( ID, claimCreationDate, claimFirstBillDate, claimBalance );
		}

		#endregion

		#region Clean up

		protected override void Dispose( bool disposing )
		{
			// Disposes each control held in the five lists named below and clears each list, then
			// disposes the designer container and the base control.
			if( disposing )
			{
				foreach( Control con in this._controlList )
					con.Dispose();
				_controlList.Clear();
				foreach( Control con in this._controlListBulkMode )
					con.Dispose();
				_controlListBulkMode.Clear();

				foreach( Control con in this._controlListNoResponseOrPending )
					con.Dispose();
				_controlListNoResponseOrPending.Clear();

				foreach( Control con in this._settledClaimControlList )
					con.Dispose();
				_settledClaimControlList.Clear();
				foreach( Control con in this._settledClaimControlListBulkMode )
					con.Dispose();
				_settledClaimControlListBulkMode.Clear();

				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		/// <summary>
		/// pnlButtons starts hidden, so apply and cancel normally arrive through each control's own
		/// Apply and Cancel events.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlButtons = new System.Windows.Forms.Panel();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnApply = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this._btnCancel);
			this.pnlButtons.Controls.Add(this._btnApply);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlButtons.Location = new System.Drawing.Point(720, 0);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(88, 144);
			this.pnlButtons.TabIndex = 0;
			this.pnlButtons.Visible = false;
			// 
			// _btnCancel
			// 
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnCancel.Location = new System.Drawing.Point(8, 40);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 7;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

			// 
			// _btnApply
			// 
			this._btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnApply.Location = new System.Drawing.Point(8, 8);
			this._btnApply.Name = "_btnApply";
			this._btnApply.Size = new System.Drawing.Size(75, 23);
			this._btnApply.TabIndex = 6;
			this._btnApply.Text = "Apply";
			this._btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// ClaimBrowserTransactionPane
			// 
			this.Controls.Add(this.pnlButtons);
			this.Name = "ClaimBrowserTransactionPane";
			this.Size = new System.Drawing.Size(808, 144);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnApply_Click( object sender, System.EventArgs e )
		{
			// With no subscriber nothing happens. A false result leaves the displayed control's
			// form as it is; only true resets it.
			if( ApplyTransaction != null )
				if( ApplyTransaction( this ) == true )
					_curentControl.ResetForm();
		}

		private void btnCancel_Click( object sender, System.EventArgs e )
		{
			// Clears the displayed control's form but, unlike a control's Cancel event, leaves the
			// pane shown.
			if( _curentControl != null )
				_curentControl.ClearForm();
		}
	}
}
