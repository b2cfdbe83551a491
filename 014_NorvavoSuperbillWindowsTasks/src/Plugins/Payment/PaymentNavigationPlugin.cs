/*
 * Sets up the payment navigation plugin and tears it down; the partial class's other half does the
 * data work. The constructor binds the payment detail table and the patient search modes, then
 * hands the shared detail control to InitPaymentNavigationDetail, which subscribes to its events
 * and loads grid column definitions. SearchText passes straight through to the detail control.
 * Dispose unsubscribes from those detail events, then, on an explicit dispose only, unsorts,
 * unbinds and disposes the six binding sources.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
	public partial class PaymentNavigationPlugin : GenericTaskPluginController
	{
		private const string MSG_PATIENT_HAS_NO_SERVICE_LINES = "You have selected a patient with no service lines";
		/// <summary>
		/// Shown when a patient's fetched service lines include none with IsSelected = 1; answering
		/// Yes switches the Show Only filter to "Settled".
		/// </summary>
		private const string MSG_PATIENT_HAS_NO_OPEN_SERVICE_LINES = "You have selected a patient with no open service lines. Would you like to\nchange your Show Only filter to display only 'Settled' service lines now?";
		/// <summary>
		/// Shown by ClearData when any of its six tables has rows; OK clears them all, Cancel makes
		/// ClearData return false.
		/// </summary>
		private const string MSG_SWITCH_PAYER_TYPE = "If you change the payment type, all patients, service lines, and draft transactions \nwill be removed from this payment. Are you sure you want to continue?";
		/// <summary>
		/// Embedded resource names read by ResourceLoader; the PaymentsRecommendation variant
		/// replaces the extended service line definition only when the payment-track-visit-details
		/// feature is enabled.
		/// </summary>
		private const string PATIENTS_GRID_COLUMN_DEF = "PatientsGridColumnDef.xml";
		private const string ENCOUNTERS_GRID_COLUMN_DEF = "EncountersGridColumnDef.xml";
		private const string SERVICE_LINES_SIMPLE_GRID_COLUMN_DEF = "ServiceLinesSimpleGridColumnDef.xml";
		private const string SERVICE_LINES_EXTENDED_GRID_COLUMN_DEF = "ServiceLinesExtendedGridColumnDef.xml";
		private const string SERVICE_LINES_EXTENDED_GRID_COLUMN_DEF_PAYMENTS_RECOMMENDATION = "ServiceLinesExtendedGridColumnDefPaymentsRecommendation.xml";

		#region Constructors

		/// <summary>Initializes the plugin control.</summary>
		/// <param name="practiceID">The practice associated with this control.</param>
		/// <param name="paymentDetail">A datatable holding the associated payment detail.</param>
		/// <param name="showFilterAll">Whether to show the all detail.</param>
		public PaymentNavigationPlugin(int practiceID, DataTable paymentDetail, bool showFilterAll) : base()
		{
			_practiceID = practiceID;
			_paymentBindingSource.DataSource = paymentDetail;
			// Must be set before InitPaymentNavigationDetail, because GetEncounterFiltersData
			// reads it to decide whether the "All" filter row exists.
			_showFilterAll = showFilterAll;
			// Fetches and service line events read PaymentID from this binding source's current
			// row, so the first payment row is made current.
			_paymentBindingSource.Position = 0;
			_patientSearchModeBindingSource.DataSource = GetPatientSearchModes();
			this._control = this._detail;
			this.InitPaymentNavigationDetail();
		}
		#endregion

		#region Properties

		/// <summary>Gets or sets the search text on the detail control.</summary>
		public string SearchText
		{
			get { return _detail.SearchText; }
			set	{ _detail.SearchText = value; }
		}

		#endregion
		#region Disposal Methods

		/// <summary>Performs classwide disposal.</summary>
		/// <param name="disposing">A value indicating whether this method is called from Dispose() or the destructor(~)</param>
		protected override void Dispose(bool disposing)
		{
			// Removing a new delegate works because delegates compare equal by target and method,
			// so this detaches the one added in InitPaymentNavigationDetail.
			_detail.SearchEncounter -= new EventHandler(Detail_SearchEncounter);
			_detail.SearchPatient -= new EventHandler(Detail_SearchPatient);
			_detail.RemoveEncounter -= new System.EventHandler(this.Detail_RemoveEncounter);
			_detail.RemovePatient -= new System.EventHandler(this.Detail_RemovePatient);
			_detail.AutoApplyPayment -= new System.EventHandler(this.Detail_AutoApplyPayment);
			_detail.UnapplyPaymentsAndAdjustments -= new System.EventHandler(this.Detail_UnapplyPaymentsAndAdjustments);
			_detail.ShowOnlyFilterChanged -= new System.EventHandler(this.Detail_ShowOnlyFilterChanged);
			_detail.ClearFilterChanged -= new System.EventHandler(this.Detail_ClearFilterChanged);
			_detail.ViewClaimDetail -= new EventHandler(Detail_ViewClaimDetail);
			_detail.ServiceLineGridTabbed -= new EventHandler(Detail_ServiceLineGridTabbed);

			base.Dispose(disposing);

			// The binding sources are released only when disposing is true, not on the finalizer
			// path.
			if (disposing)
			{
				_paymentBindingSource.Sort = String.Empty;
				_patientSearchModeBindingSource.Sort = String.Empty;
				_patientBindingSource.Sort = String.Empty;
				_encounterBindingSource.Sort = String.Empty;
				_serviceLineByEncounterBindingSource.Sort = String.Empty;
				_serviceLineByPatientBindingSource.Sort = String.Empty;

				_paymentBindingSource.DataSource = null;
				_patientSearchModeBindingSource.DataSource = null;
				_patientBindingSource.DataSource = null;
				_encounterBindingSource.DataSource = null;
				_serviceLineByEncounterBindingSource.DataSource = null;
				_serviceLineByPatientBindingSource.DataSource = null;

				// Dispose all the member binding sources
				_paymentBindingSource.Dispose();
				_patientSearchModeBindingSource.Dispose();
				_patientBindingSource.Dispose();
				_encounterBindingSource.Dispose();
				_serviceLineByEncounterBindingSource.Dispose();
				_serviceLineByPatientBindingSource.Dispose();
			}
		}
		#endregion

	}
}
