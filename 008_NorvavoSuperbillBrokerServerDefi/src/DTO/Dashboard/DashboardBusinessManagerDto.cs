/*
 * Defines the fixed string keys for the business-manager flavor of the dashboard, on top of the
 * shared dashboard data it inherits from DashboardGeneralDto. The class adds no state of its own;
 * apart from the constructor, its only additions are public constants, which
 * DashboardBusinessManagerDtoReadWrite inherits along with the settable tables.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
  [Serializable]
	public class DashboardBusinessManagerDto : DashboardGeneralDto
	{
		/// <summary>
		/// Takes no arguments and only chains to the protected base constructor, so every inherited
		/// table and the graphic stay null until a read-write subclass assigns them.
		/// </summary>
		public DashboardBusinessManagerDto()
			: base()
		{
		}

		/// <summary>
		/// Being const, each value is copied at compile time into any assembly that uses it, so a
		/// changed string here takes effect there only after that assembly is rebuilt.
		/// </summary>
		public const string _DASHBOARD_TODO_NEED_CONTACT_INFO = "NeedContactInfo";
		public const string _DASHBOARD_TODO_NEED_PROVIDERS = "NeedProviders";
		public const string _DASHBOARD_TODO_NEED_SERVICE_LOCATIONS = "NeedServiceLocations";
		public const string _DASHBOARD_TODO_NEED_PROVIDER_NUMBERS = "NeedProviderNumbers";
		public const string _DASHBOARD_TODO_NEED_GROUP_NUMBER = "NeedGroupNumber";
		public const string _DASHBOARD_TODO_NEED_ENCOUNTER_FORM = "NeedEncounterForm";
		public const string _DASHBOARD_TODO_NEED_ELECTRONIC_CLAIM_CONFIGURE = "NeedElectronicClaimConfigure";
    public const string _DASHBOARD_TODO_NEED_PATIENT_STATEMENT_CONFIGURE = "NeedPatientStatmentConfigure";
    public const string _DASHBOARD_TODO_COUNT_REVIEW_ENCOUNTERS = "CountReviewEncounters";
		public const string _DASHBOARD_TODO_COUNT_CLAIMS_TO_SEND = "CountClaimsToSend";
		public const string _DASHBOARD_TODO_COUNT_CLAIMS_REJECTED = "CountClaimsRejected";
		public const string _DASHBOARD_TODO_COUNT_CLAIMS_DENIED = "CountClaimsDenied";
		public const string _DASHBOARD_TODO_COUNT_CLAIMS_NO_RESPONSE = "CountClaimsNoResponse";
		public const string _DASHBOARD_TODO_COUNT_CLEARINGHOUSE_REPORTS_TO_REVIEW = "CountClearingHouseReportsToReview";
		public const string _DASHBOARD_TODO_COUNT_ERA_TO_PROCESS = "CountERAToProcess";
		public const string _DASHBOARD_TODO_COUNT_PAYMENTS_TO_APPLY = "CountPaymentsToApply";
		public const string _DASHBOARD_TODO_COUNT_PATIENT_STATEMENTS_TO_SEND = "CountPatientStatementsToSend";
		public const string _DASHBOARD_TODO_NEED_REVIEW_REPORTS = "NeedReviewReports";
		public const string _DASHBOARD_TODO_NEED_ADJUST_CLOSINGDATE = "NeedAdjustClosingDate";
    /// <summary>
    /// Unlike the Need and Count keys around it, this value carries neither prefix and does not
    /// repeat the constant name.
    /// </summary>
    public const string _DASHBOARD_TODO_SHOW_KFAX_NUMBER = "KFaxDnis";
    public const string _DASHBOARD_TODO_COUNT_OVERDUE_TASKS = "CountOverdueTasks";
	  public const string _DASHBOARD_TODO_COUNT_TODAY_TASKS = "CountTodayTasks";
    public const string _DASHBOARD_TODO_ONLINE_PAYMENTS_TO_APPLY = "OnlinePaymentsToApply";
	  public const string _DASHBOARD_TODO_COUNT_DRAFT_ENCOUNTERS = "CountDraftEncounters";
    public const string _DASHBOARD_TODO_FLAGGED_MESSAGE_COUNT = "FlaggedMessages";
	}
}
