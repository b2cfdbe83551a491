/*
 * Lists a practice's patient referral sources, 20 per page, and opens "Referral Source Detail"
 * both to create and to edit. EnforceSecurity sets insert, read, edit and delete permissions
 * before the base applies them. Deleting clears the cached referral source list on a caching
 * general broker and then removes the record by its ID.
 */
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Summary description for ReferralSource.
	/// </summary>
	[TaskName( "Referral Source Browser" )]
	internal class ReferralSourceBrowserTask : BaseBrowserTaskController
    {
		const string TITLE_NAME = "Find Patient Referral Source";
		const int PAGE_SIZE = 20;
		const string EDIT_TASK_NAME = "Referral Source Detail";
		const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete the selected Referral Source?";
		/// <summary>
		/// Passed to the browser as DeleteDataItemColumnName.
		/// </summary>
		const string DELETE_COLUMN_NAME = "deletable";
		const string EDIT_ID_COLUMN_NAME = "PatientReferralSourceID";
		const string SHORTCUT_NAME = "ReferralSource";

        private int _practiceID;

		public ReferralSourceBrowserTask( int practiceID )
		{
            // Stored before InitBrowser and PopulateBrowser because PopulateSummaryData reads it.
            _practiceID = practiceID;

            InitBrowser();
            PopulateBrowser();
			SetTitle ( TITLE_NAME );
			this.EnforceSecurity();
		}

        protected override void EnforceSecurity()
        {
            this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission( Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.CanInsertReferralSources );
            this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission( Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.CanReadReferralSources );
            this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission( Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.CanEditReferralSources );
            this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission( Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.CanDeleteReferralSources );
            base.EnforceSecurity();
        }

		#region Browser Specific Methods

		protected virtual void InitBrowser()
		{
            InitBrowser( false );
		}

		/// <summary>
		/// In selector mode no New, Edit or Delete buttons are added. The search topics, delete
		/// message and task names are set either way.
		/// </summary>
		protected virtual void InitBrowser( bool selector )
		{
			this.PageSize = PAGE_SIZE;
			
			if( ! selector )
			{
				this.AddButtons( BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME );
			}
			
			this.SetSearchTopics(typeof(PatientReferralSource));
			this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			this.EditTaskName = EDIT_TASK_NAME;
			this.NewTaskName = EDIT_TASK_NAME;
			this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

        protected override Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse PopulateSummaryData()
        {
            IPatientBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetPatientBroker();
            return broker.GetPatientReferralSourceSummary( this._practiceID, this.CurrentCriteria );
        }

		#endregion

		/// <summary>
		/// Delete the current referral source.
		/// </summary>
		protected override UpdateServiceResponse DeleteData( BrowserEventArgs args )
		{
			IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();

			// The cache entry is cleared before the delete call, so a later read of referral
			// sources goes back to the broker.
			if( generalBroker is ICacheProxy )
			{
				((ICacheProxy)generalBroker).ClearCache( "GetPatientReferralSources" );
			}

			// Actually delete.
			int id = (int)args.Row[ EDIT_ID_COLUMN_NAME ];

			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			return broker.DeletePatientReferralSource( id );
		}

	}
}
