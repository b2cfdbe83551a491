/*
 * Pages taxonomy code summaries 20 at a time from the doctor broker for the current search
 * criteria. It also adds a display column that joins specialty and classification. The constructor
 * calls the virtual InitBrowser before populating the browser, so a subclass's buttons are in
 * place first.
 */
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Browser for provider taxonomy codes.
	/// </summary>
	[TaskName( "Provider Taxonomy Browser" )]
	public class ProviderTaxonomyBrowserTask : BaseBrowserTaskController
    {
		const int PAGE_SIZE = 20;
		const string NEW_BLOCK_REASON = "Please close the Add Taxonomy Code window before returning to  editing.";
		const string EDIT_BLOCK_REASON = "Please close the Edit Taxonomy Code window before returning to Practice editing";
		const string TITLE_NAME = "Select Taxonomy";
		const string SHORTCUT_NAME = "Provider Taxonomy";
		const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are Providers associated with this taxonomy code.";
		const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		const string DELETE_COLUMN_NAME = "TaxonomySpecialtyName";
		const string EDIT_ID_COLUMN_NAME = "TaxonomyCode";

		#region Constructors
		/// <summary>
		/// Constructor for Browser.
		/// </summary>
		public ProviderTaxonomyBrowserTask()
		{
			this.InitBrowser();
			this.PopulateBrowser();
			this.SetTitle( TITLE_NAME );

			this.EnforceSecurity();
		}
		#endregion

		/// <summary>
		/// Perform the InitBrowser procedure.
		/// </summary>
		protected virtual void InitBrowser()
		{   
			this.PageSize = PAGE_SIZE;
			this.SetSearchTopics( typeof( ProviderTaxonomySearchQueryDomain ) );
			// Deletes in this browser run without a confirmation prompt.
			this.ConfirmDelete = false;		
		}

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();
            return doctorBroker.GetProviderTaxonomyCodeSummary( this.CurrentCriteria );
        }

        protected override DataTable FilterData( DataSet data )
        {
            DataTable filteredData = data.Tables[ "TAXONOMYCODES" ];
            // The expression column joins the two fields: "Family Medicine" with classification
            // "Adult" shows "Family Medicine -- Adult". A null classification makes the
            // concatenation null, and ISNULL then turns that suffix into an empty string.
            filteredData.Columns.Add( "SpecialtyName", typeof( string ), "TaxonomySpecialtyName + ISNULL(' -- '+TaxonomyCodeClassification,'')" );
            return filteredData;
        }
    }
}
