using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// What the program knows of the signed-in session: the user, the customer account and
    /// practice, the user's permissions (filled at sign-in by LoginController) and the customer's
    /// security settings (password policy, lockout contact, idle lock).
    /// </summary>
    public static class SystemSettingsController
    {
        /// <summary>
        /// The applications whose security policy the security options task edits.
        /// </summary>
        public enum ApplicationName
        {
            Norvavo,
            ServiceManager
        }

        private const string SecuritySettingTable = "SECURITYSETTING";
        private const int DefaultUILockMinutes = 60;
        private const int DefaultSystemMessageFeedRefreshMinutes = 60;

        private static ArrayList _securityPermissions = new ArrayList();
        private static PasswordPolicy _passwordPolicy = new PasswordPolicy();
        private static string _lockoutPhone = string.Empty;
        private static string _lockoutEmail = string.Empty;
        private static int _uiLockMinutesNorvavo = DefaultUILockMinutes;

        public static int UserId { get; set; }

        public static int CustomerId { get; set; }

        public static string CustomerName { get; set; }

        public static string PMVersion { get; set; }

        /// <summary>
        /// The signed-in user's row (UserID, UserEmail, ...) from the sign-in answer.
        /// </summary>
        public static DataTable UserInfo { get; set; }

        public static DataTable CustomerInfo { get; set; }

        public static DataTable PracticeInfo { get; set; }

        public static int CurrentPracticeId { get; set; }

        public static string CurrentPracticeName { get; set; }

        public static string CurrentPracticeGuid { get; set; }

        public static string PricingFamily { get; set; }

        public static int EditionTypeId { get; set; }

        public static int ProviderCount { get; set; }

        public static bool TieredPricing { get; set; }

        public static List<string> UserRoles { get; set; }

        public static string Access_Token { get; set; }

        public static string Refresh_Token { get; set; }

        /// <summary>
        /// The values of the user's permissions (the sign-in answer's PermissionValue column).
        /// </summary>
        public static ArrayList SecurityPermissions
        {
            get { return _securityPermissions; }
            set { _securityPermissions = value ?? new ArrayList(); }
        }

        public static PasswordPolicy PasswordPolicy
        {
            get { return _passwordPolicy; }
        }

        public static string LockoutPhone
        {
            get { return _lockoutPhone; }
        }

        public static string LockoutEmail
        {
            get { return _lockoutEmail; }
        }

        /// <summary>
        /// Idle minutes before the window locks.
        /// </summary>
        public static int UILockMinutesNorvavo
        {
            get { return _uiLockMinutesNorvavo; }
        }

        /// <summary>
        /// The permissions of which one opens the practice reports: the reading permissions of
        /// the reports block of SecurityPermission (ReadDashboardReporting to
        /// ReadUnscheduledAnalysisReport), less the customer account reports.
        /// </summary>
        public static SecurityPermissions ReportPermissions
        {
            get
            {
                SecurityPermissions permissions = new SecurityPermissions();
                foreach (SecurityPermission permission in Enum.GetValues(typeof(SecurityPermission)))
                {
                    if (permission >= SecurityPermission.ReadDashboardReporting && permission <= SecurityPermission.ReadUnscheduledAnalysisReport
                        && permission.ToString().StartsWith("Read") && !IsAdministratorReport(permission))
                    {
                        permissions.Add(permission);
                    }
                }
                return permissions;
            }
        }

        /// <summary>
        /// The permissions of which one opens the administrator's reports: the customer account
        /// reports.
        /// </summary>
        public static SecurityPermissions ReportPermissionsAdministrator
        {
            get
            {
                return new SecurityPermissions(
                    SecurityPermission.ReadCustomerAccountSummary,
                    SecurityPermission.ReadCustomerAccountDetailReport);
            }
        }

        private static bool IsAdministratorReport(SecurityPermission permission)
        {
            return permission == SecurityPermission.ReadCustomerAccountSummary
                || permission == SecurityPermission.ReadCustomerAccountDetailReport;
        }

        /// <summary>
        /// The address of the system message feed: the "SystemMessageFeed.URL" setting.
        /// </summary>
        public static string SystemMessageFeedUrl
        {
            get { return ConfigurationManager.AppSettings["SystemMessageFeed.URL"] ?? "about:blank"; }
        }

        public static int SystemMessageFeedRefreshMinutes
        {
            get
            {
                int minutes;
                return int.TryParse(ConfigurationManager.AppSettings["SystemMessageFeed.RefreshMinutes"], out minutes) && minutes > 0
                    ? minutes
                    : DefaultSystemMessageFeedRefreshMinutes;
            }
        }

        /// <summary>
        /// The practice-fusion site: the "PracticeFusion.URL" setting.
        /// </summary>
        public static string PracticeFusionURL
        {
            get { return ConfigurationManager.AppSettings["PracticeFusion.URL"]; }
        }

        public static bool HasPermission(SecurityPermission permission)
        {
            foreach (object value in _securityPermissions)
            {
                if (value != null && value != DBNull.Value && Convert.ToInt32(value) == (int)permission)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The permission named (a SecurityPermission name, any case); false for a name that is
        /// none.
        /// </summary>
        public static bool HasPermission(string permissionName)
        {
            SecurityPermission permission;
            return Enum.TryParse(permissionName, true, out permission) && Enum.IsDefined(typeof(SecurityPermission), permission) && HasPermission(permission);
        }

        /// <summary>
        /// True when the user has every one of the permissions (so also for none).
        /// </summary>
        public static bool HasPermission(SecurityPermissions permissions)
        {
            if (permissions == null) return true;
            foreach (SecurityPermission permission in permissions)
            {
                if (!HasPermission(permission)) return false;
            }
            return true;
        }

        public static bool HasPermissions(params SecurityPermission[] permissions)
        {
            return HasPermission(new SecurityPermissions(permissions));
        }

        /// <summary>
        /// True when the user has at least one of the permissions.
        /// </summary>
        public static bool HasAnyPermission(SecurityPermissions permissions)
        {
            if (permissions == null) return false;
            foreach (SecurityPermission permission in permissions)
            {
                if (HasPermission(permission)) return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the customer's security settings for the user from the broker: password policy,
        /// lockout contact and idle lock. A failed read keeps the defaults.
        /// </summary>
        public static void LoadSecuritySettings(string username)
        {
            QueryServiceResponse response = BrokerFactory.GetAuthenticationBroker().GetSecuritySettings(username);
            if (response == null || !response.Success || response.Data == null || !response.Data.Tables.Contains(SecuritySettingTable)
                || response.Data.Tables[SecuritySettingTable].Rows.Count < 1)
            {
                return;
            }

            DataRow row = response.Data.Tables[SecuritySettingTable].Rows[0];
            PasswordPolicy policy = new PasswordPolicy();
            policy.MinLength = GetInt(row, "PasswordMinimumLength", policy.MinLength);
            policy.IncludeAlphaNumeric = GetBool(row, "PasswordRequireAlphaNumeric");
            policy.IncludeMixedCase = GetBool(row, "PasswordRequireMixedCase");
            policy.IncludeNonAlphaNumeric = GetBool(row, "PasswordRequireNonAlphaNumeric");
            policy.RequireDifferent = GetBool(row, "PasswordRequireDifferentPassword");
            policy.DifferentPasswordNumber = GetInt(row, "PasswordRequireDifferentPasswordCount", 0);
            _passwordPolicy = policy;

            _lockoutPhone = GetString(row, "LockoutPhone");
            _lockoutEmail = GetString(row, "LockoutEmail");
            _uiLockMinutesNorvavo = GetInt(row, "UILockMinutesNorvavo", DefaultUILockMinutes);
            if (_uiLockMinutesNorvavo <= 0)
            {
                _uiLockMinutesNorvavo = DefaultUILockMinutes;
            }
        }

        /// <summary>
        /// Whether the dashboard is the HTML5 one (a customer feature).
        /// </summary>
        public static bool UseHtml5Dashboard()
        {
            return CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-html5-dashboard");
        }

        /// <summary>
        /// Whether the customer may have codes checked when an encounter is approved (a customer
        /// feature; each practice's encounter options turn it on).
        /// </summary>
        public static bool EOCheckCodesOnApproval()
        {
            return CustomerSettingsController.IsFeatureEnabled("dark-feature.eo-check-codes-on-approval");
        }

        /// <summary>
        /// True on a Windows older than Windows 7 (6.1).
        /// </summary>
        public static bool IsUnsupportedOSVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version < new Version(6, 1);
        }

        private static string GetString(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row.IsNull(column)) return string.Empty;
            return Convert.ToString(row[column]).Trim();
        }

        private static int GetInt(DataRow row, string column, int fallback)
        {
            int value;
            return int.TryParse(GetString(row, column), out value) ? value : fallback;
        }

        private static bool GetBool(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row.IsNull(column)) return false;
            return Convert.ToBoolean(row[column]);
        }
    }
}
