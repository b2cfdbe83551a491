/*
 * Defines the fixed string keys for the medical-office flavor of the dashboard over the shared
 * DashboardGeneralDto data; like the business-manager class it adds only constants and a
 * constructor that chains to the base.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
  [Serializable]
  public class DashboardMedicalOfficeDto : DashboardGeneralDto
  {
    public DashboardMedicalOfficeDto()
      : base()
    {
    }

    /// <summary>
    /// Several values here, such as NeedContactInfo, KFaxDnis and FlaggedMessages, are the same
    /// strings the business-manager class defines, so a key compared against either class's
    /// constant matches both.
    /// </summary>
    public const string _DASHBOARD_TODO_NEED_CONTACT_INFO = "NeedContactInfo";
    public const string _DASHBOARD_TODO_NEED_PROVIDERS = "NeedProviders";
    public const string _DASHBOARD_TODO_NEED_PROVIDER_NUMBERS = "NeedProviderNumbers";
    public const string _DASHBOARD_TODO_NEED_GROUP_NUMBER = "NeedGroupNumber";
    public const string _DASHBOARD_TODO_COUNT_PATIENT_SCHEDULED_FOR_APPOINTMENTS = "CountPatientScheduledForAppointments";
    public const string _DASHBOARD_TODO_COUNT_DRAFT_ENCOUNTERS = "CountDraftEncounters";
    public const string _DASHBOARD_TODO_COUNT_REJECTED_ENCOUNTERS = "CountRejectedEncounters";
    public const string _DASHBOARD_TODO_COUNT_MOBILE_ENCOUNTERS = "CountMobileEncounters";
    public const string _DASHBOARD_TODO_SHOW_KFAX_NUMBER = "KFaxDnis";
    public const string _DASHBOARD_TODO_NEED_REVIEW_REPORTS = "NeedReviewReports";
    public const string _DASHBOARD_TODO_COUNT_OVERDUE_TASKS = "CountOverdueTasks";
    public const string _DASHBOARD_TODO_COUNT_TODAY_TASKS = "CountTodayTasks";
    /// <summary>
    /// HasCompletedWizard and the two eligibility-issue keys below have no counterpart among the
    /// business-manager constants.
    /// </summary>
    public const string _DASHBOARD_TODO_HAS_COMPLETED_WIZARD = "HasCompletedWizard";
    public const string _DASHBOARD_TODO_FLAGGED_MESSAGE_COUNT = "FlaggedMessages";
		public const string _DASHBOARD_TODO_COUNT_EligibilityIssue_ENCOUNTERS = "CountEligibilityIssueEncounters";
		public const string _DASHBOARD_TODO_COUNT_EligibilityIssue_CLAIMS = "CountEligibilityIssueClaims";
	}
}
