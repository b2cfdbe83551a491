using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Timers;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain.IntercomObjects;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Polls for unread in-app messages on a timer. Until it is initialized the timer only checks
    /// readiness; after that each tick raises TimerElapsed.
    /// </summary>
    public class IntercomController
    {
        private Data.IntercomServiceClient _client;
        private Timer _timer;
        /// <summary>
        /// Read once at construction. A missing or non-numeric setting throws here, so the
        /// controller cannot be created without it.
        /// </summary>
        private int _pollingIntervalInSeconds = Convert.ToInt32(ConfigurationManager.AppSettings["IntercomPollingIntervalInSeconds"]);
        private List<string> _currentUserRoles;
        private bool _initialized;
        public event EventHandler TimerElapsed;

        public IntercomController()
        {
            _client = new Data.IntercomServiceClient();
            _timer = new Timer();
            // Short first interval used only while waiting to become ready; InitializeIntercom
            // replaces it with the configured polling interval.
            _timer.Interval = 10000; // 10-second delay
            _timer.Elapsed += Event_OnTimerElapsed;
        }

        void Event_OnTimerElapsed(object sender, EventArgs e)
        {
            // Ticks go to subscribers only after initialization, and only when a handler is
            // attached. With no handler the tick falls through to CheckIfReady, which calls
            // InitializeIntercom again and restarts the timer.
            if (_initialized)
            {
                if (TimerElapsed != null)
                {
                    TimerElapsed(this, EventArgs.Empty);
                    return;
                }
            }
            
            CheckIfReady();
        }

        private void CheckIfReady()
        {
            // With the expansion flag off, no customer or practice context is needed, so polling
            // starts straight away.
            if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-intercom-expansion"))
            {
                InitializeIntercom();
                return;
            }

            // With the flag on, the V2 request needs customer and practice ids, so it keeps
            // waiting on the short interval until both are positive.
            if (SystemSettingsController.CustomerId <= 0 || SystemSettingsController.CurrentPracticeId <= 0)
                return;

            InitializeIntercom();
        }

        private void InitializeIntercom()
        {
            // Stops before changing the interval so the restart uses the new period, for example
            // 30 seconds from a setting of 30.
            Stop();
            _timer.Interval = 1000 * _pollingIntervalInSeconds;
            _initialized = true;
            Start();
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public void Start()
        {
            //Start the Timer
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void MarkMessageAsRead(Int64 threadId)
        {
            _client.MarkMessageAsRead(SystemSettingsController.UserId, threadId);
        }

        public ConversationList GetUnreadMessages()
        {
            // The flag picks the request shape: the old call sends only the user id, and V2 adds
            // customer, practice and role details.
            if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-intercom-expansion"))
            {
                return _client.GetUnreadMessageThreadsForUser(SystemSettingsController.UserId);
            }

            return GetUnreadMessagesV2();
        }

        public ConversationList GetUnreadMessagesV2()
        {
            string userRoles = LoadUserRoles();
            string companyType = GetCompanyType();
            string userEmail = GetUserEmail();

            // A negative EditionTypeId marks practice info as not loaded yet. LoadPracticeInfo
            // sets it back to -1 when no summary is found, so the lookup then repeats on every
            // poll.
            if (SystemSettingsController.EditionTypeId < 0)
                LoadPracticeInfo();

            return _client.GetUnreadMessageThreadsForUser(
                      SystemSettingsController.UserId
                    , SystemSettingsController.CustomerId
                    , SystemSettingsController.CurrentPracticeId
                    , SystemSettingsController.CurrentPracticeGuid
                    , userEmail
                    , SystemSettingsController.PricingFamily
                    , SystemSettingsController.EditionTypeId
                    , companyType
                    , SystemSettingsController.ProviderCount
                    , userRoles
                    , SystemSettingsController.TieredPricing);
        }

        private string LoadUserRoles()
        {
            // Roles are fetched once and stored in shared settings. A failed fetch stores an empty
            // list, so the roles are not requested again and the string stays empty.
            if (SystemSettingsController.UserRoles == null)
                SystemSettingsController.UserRoles = GetCurrentUserRoles() ?? new List<string>();

            return string.Join(",", SystemSettingsController.UserRoles);
        }

        private static string GetCompanyType()
        {
            try
            {
                // A DBNull cell passes the null check and becomes an empty string, not null.
                if (SystemSettingsController.CustomerInfo != null
                    && SystemSettingsController.CustomerInfo.Rows.Count > 0
                    && SystemSettingsController.CustomerInfo.Rows[0]["CompanyTypeID"] != null)
                {
                    return SystemSettingsController.CustomerInfo.Rows[0]["CompanyTypeID"].ToString();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("IntercomController GetCompanyType error: ", exception);
            }

            return null;
        }

        private static string GetUserEmail()
        {
            try
            {
                if (SystemSettingsController.UserInfo != null
                    && SystemSettingsController.UserInfo.Rows.Count > 0
                    && SystemSettingsController.UserInfo.Rows[0]["UserEmail"] != null)
                {
                    return SystemSettingsController.UserInfo.Rows[0]["UserEmail"].ToString();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("IntercomController GetUserEmail error: ", exception);
            }

            return null;
        }

        private static void LoadPracticeInfo()
        {
            DataRow practice = GetPracticeSummary();
            // Missing summary gives a null pricing family and an edition of -1. The cast to int
            // assumes the column holds an int and throws otherwise.
            SystemSettingsController.PricingFamily = practice != null && practice["EditionTypeName"] != null ? practice["EditionTypeName"].ToString() : null;
            SystemSettingsController.EditionTypeId = practice != null && practice["EditionTypeID"] != null ? (int)practice["EditionTypeID"] : -1;
            SystemSettingsController.ProviderCount = GetProviderCount();
        }

        private static DataRow GetPracticeSummary()
        {
            if (SystemSettingsController.CurrentPracticeId <= 0)
                return null;

            try
            {
                // Looks the practice up by its name, not its id, and takes the first row returned.
                SearchCriteria searchCriteria = new SearchCriteria { Query = SystemSettingsController.CurrentPracticeName, QueryDomain = PracticeSearchQueryDomain.Name.ToString() };
                IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse practiceServiceResponse = practiceBroker.GetPracticeSummary(searchCriteria);
                if (practiceServiceResponse.Success && practiceServiceResponse.Data.Tables.Count > 0 && practiceServiceResponse.Data.Tables[0].Rows.Count > 0)
                    return practiceServiceResponse.Data.Tables[0].Rows[0];
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("IntercomController GetPracticeSummary error: ", exception);
            }
            return null;
        }

        private List<string> GetCurrentUserRoles()
        {
            if (_currentUserRoles == null)
                _currentUserRoles = RequestCurrentUserRoles();
            return _currentUserRoles;
        }

        private static List<string> RequestCurrentUserRoles()
        {
            var result = new List<string>();
            SearchCriteria searchCriteria = new SearchCriteria();

            try
            {
                IAuthenticationBroker authenticationBroker = BrokerFactory.GetAuthenticationBroker();
                QueryServiceResponse queryServiceResponseGet = authenticationBroker.GetUserRoleSummary(searchCriteria);
                if (queryServiceResponseGet.Success && queryServiceResponseGet.Data != null)
                {
                    DataTable userRolesTable = queryServiceResponseGet.Data.Tables["UserRole"];

                    // Role text is read by position as the sixth column of each row. Rows with
                    // fewer columns are skipped.
                    foreach (DataRow row in userRolesTable.Rows)
                    {
                        if (row.ItemArray.Length > 5)
                            result.Add(row.ItemArray[5].ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("IntercomController RequestCurrentUserRoles error: ", exception);
            }

            return result;
        }

        private static int GetProviderCount()
        {
            if (SystemSettingsController.CurrentPracticeId <= 0)
                return -1;

            try
            {
                // Uses ResponseRecords as the provider count; -1 means no practice or a failed
                // call.
                SearchCriteria searchCriteria = new SearchCriteria { Query = "1", QueryDomain = ActiveFilterType.ActiveFilterAll.ToString() };
                IDoctorBroker dBroker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse doctorServiceResponse = dBroker.GetDoctorSummary(SystemSettingsController.CurrentPracticeId, searchCriteria);
                if (doctorServiceResponse != null)
                    return doctorServiceResponse.ResponseRecords;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("IntercomController GetProviderCount error: ", exception);
            }

            return -1;
        }
    }
}
