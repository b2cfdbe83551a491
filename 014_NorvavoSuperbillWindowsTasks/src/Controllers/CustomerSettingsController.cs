/*
 * Holds one lazily created, process-wide set of customer settings loaded from the broker services,
 * and exposes most of them through static properties that read that single instance. The first
 * read of Instance builds it, and its constructor calls Refresh. Refresh resets the mode flags and
 * the feature set, then fetches claim settings, dark-feature names and the locked flag through
 * GetData. It then copies the first claim-settings row and each clearinghouse row into fields.
 * Practice-level features are fetched on demand and held in a timed cache per practice, while
 * SaveData only sends a new claim-settings mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Caching;
using Norvavo.Superbill.BrokerServer.Definition;


namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public partial class CustomerSettingsController
    {
        #region Private Members

        /// <summary>
        /// Starts at 1 and keeps its previous value whenever the PartnerID column of the loaded row
        /// does not parse as an integer, so an empty or null column leaves the default in place.
        /// </summary>
        private int _partnerID = 1;
        private bool _isNewMode;
        private bool _claimSettingsVisible;
        private int _claimSettingsMode;
        private bool _institutionalBillingEnabled;
        private bool _encounterApprovedCaseSelectorEnabled;
        private int _companyTypeID;
        private string _companyName;
        private Address _companyAddress;
        private bool _preventOverReversalsEnabled;
        private bool _allowMultiGroupMembership;
        private bool _useUpdatedSecondaryERALogic = false;
        private bool _pmsEnabled;
        /// <summary>
        /// Set by GetData rather than by the row loader, and reset to false at the start of each
        /// fetch, so any failure while fetching leaves it false.
        /// </summary>
        private bool _isLockedCustomer;

        // Dictionary of feature flags, key and value are both the dark feature name.
        private Dictionary<string, string> _features;

        //< practiceID, enabled feature names>
        SimpleCache<int, Dictionary<string, string>> _enabledFeaturesForPractice = new SimpleCache<int, Dictionary<string, string>>();

        #endregion

        #region Singleton Members

        private static CustomerSettingsController _instance;
        public static CustomerSettingsController Instance
        {
            get
            {
                // Double-checked locking: the outer check avoids taking objLock once the instance
                // exists, and the inner check stops two threads that both saw null from each
                // building an instance and running Refresh twice.
                if (_instance == null)
                {
                    lock (objLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CustomerSettingsController();
                        }
                    }
                }

                return _instance;
            }
        }

        #region Constructors

        /// <summary>
        /// Private so that Instance is the only way in; building the instance runs Refresh, so the
        /// first access to any static setting makes the broker calls synchronously.
        /// </summary>
        private CustomerSettingsController()
        {
            Refresh();
        }

        #endregion

        #endregion

        #region PartnerID

        public static int PartnerID
        {
            get { return CustomerSettingsController.Instance._partnerID; }
        }

        #endregion
        #region CompanyTypeID (Physician or Institutional)

        public static int CompanyTypeID
        {
            get { return CustomerSettingsController.Instance._companyTypeID; }
        }

        public static CompanyType CompanyType
        {
            get { return (CompanyType) CompanyTypeID; }
        }

        public static string CompanyTypeName
        {
            get
            {
                // Looks up the enum member's field by name to read its Description attribute; a
                // member marked with a description returns that text, otherwise the member name
                // itself is returned.
                FieldInfo enumField = CompanyType.GetType().GetField(CompanyType.ToString());
                DescriptionAttribute[] enumAttributes = (DescriptionAttribute[])enumField.GetCustomAttributes(typeof(DescriptionAttribute), false);
                return enumAttributes.Length > 0 ? enumAttributes[0].Description : CompanyType.ToString();
            }
        }
       
        #endregion
        #region CompanyName

        public static string CompanyName
        {
            get { return CustomerSettingsController.Instance._companyName; }
        }

        #endregion
        #region Allow MultiGroup Membership

        public static bool AllowMultiGroupMembership
        {
            get { return CustomerSettingsController.Instance._allowMultiGroupMembership; }
        }

        #endregion
        #region CompanyAddress

        public static Address CompanyAddress
        {
            get { return CustomerSettingsController.Instance._companyAddress; }
        }

        #endregion

        #region IsQuestCustomer

        public static bool IsQuestCustomer
        {
            // Reads PartnerID, which builds and loads the singleton on first use.
            get { return (CustomerSettingsController.PartnerID == 2); }
        }

        #endregion

        #region IsKMBCustomer

        public static bool IsKMBCustomer
        {
            get
            {
                // Not cached: every read asks the product broker again, and a missing broker
                // yields false rather than an error.
                IProductBroker productBroker = BrokerFactory.GetProductBroker();
                if (productBroker == null)
                    return false;

                return productBroker.CheckCustomerHasProduct((int)CustomerProduct.KMB);
            }
        }

        #endregion

        #region Public Methods

        public void Refresh()
        {
            // These two flags are cleared before loading so that, if no claim-settings row is
            // found, they read false instead of keeping values from an earlier load.
            _isNewMode = false;
            _claimSettingsVisible = false;
            // A new dictionary must exist before GetData, because GetData adds feature names into
            // it; the ordinal ignore-case comparer makes a lookup of "Dark-Feature.X" match
            // "dark-feature.x".
            _features = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            DataSet data = GetData();
            // A null result means the claim-settings call failed or threw, and the remaining
            // fields and ClearinghousesEnabled then keep whatever an earlier Refresh left. GetData
            // can still return data when a later step threw, since it returns result after its
            // catch.
            if (data == null)
                return;

            DataView claimSettingsDV = data.Tables["ClaimSettings"].DefaultView;
            DataView clearinghouseSettingsDV = data.Tables["ClearinghouseSettings"].DefaultView;

            LoadClaimSettingsData(claimSettingsDV);
            LoadClearinghouseSettingsData(clearinghouseSettingsDV);
        }

        private void LoadClearinghouseSettingsData(DataView data)
        {
            // Rebuilt from scratch on each load, with one name per row in view order; duplicate
            // names are kept.
            ClearinghousesEnabled = new List<string>();
            foreach (DataRowView rowView in data)
            {
                ClearinghousesEnabled.Add(rowView["ClearinghouseName"].ToString());
            }
        }

        private void LoadClaimSettingsData(DataView data)
        {
            // Only the first row is used; a null or empty view leaves every field below at its
            // previous value.
            if (data != null && data.Count > 0)
            {
                _claimSettingsMode = (int)data[0]["ClaimSettingEdition"];
                // For example, a ClaimSettingEdition of 2 makes IsNewMode true, and any other
                // value makes it false.
                _isNewMode = (_claimSettingsMode == _NEW_MODE_VALUE_);
                _claimSettingsVisible = (bool)data[0]["ClaimSettingVisible"];
                _institutionalBillingEnabled = (bool)data[0]["InstitutionalBillingEnabled"];
                _encounterApprovedCaseSelectorEnabled = (bool)data[0]["EncounterApprovedCaseSelectorEnabled"];
                _preventOverReversalsEnabled = (bool)data[0]["PreventOverReversalsEnabled"];
                _allowMultiGroupMembership = (bool)data[0]["AllowMultiGroupMembership"];
                _useUpdatedSecondaryERALogic = (bool)data[0]["UseUpdatedSecondaryERALogic"];
                _pmsEnabled = (bool)data[0]["PMSEnabled"];

                _companyAddress = new Address
                {
                    Address1 = Convert.ToString(data[0]["AddressLine1"]),
                    Address2 = Convert.ToString(data[0]["AddressLine2"]),
                    City = Convert.ToString(data[0]["City"]),
                    State = Convert.ToString(data[0]["State"]),
                    Zip = Convert.ToString(data[0]["Zip"]),
                };

                int ourPartnerID;
                // Convert.ToString turns a DBNull into an empty string, which fails TryParse and
                // keeps the existing partner ID.
                if (Int32.TryParse(Convert.ToString(data[0]["PartnerID"]), out ourPartnerID))
                    _partnerID = ourPartnerID;

                // A null CompanyTypeID falls back to HealthcareProvider. An int enum's GetHashCode
                // returns its numeric value.
                _companyTypeID = Convert.IsDBNull(data[0]["CompanyTypeID"]) ? CompanyType.HealthcareProvider.GetHashCode() : Convert.ToInt32(data[0]["CompanyTypeID"]);
                _companyName = Convert.ToString(data[0]["CompanyName"]);
            }
        }

        #endregion

        #region Public Properties
        public bool IsNewMode
        {
            get { return _isNewMode; }
        }

        public bool ClaimsSettingsVisible
        {
            get { return _claimSettingsVisible; }
        }

        public int ClaimSettingsMode
        {
            get { return _claimSettingsMode; }
        }

        public bool PreventOverReversalsEnabled
        {
            get { return _preventOverReversalsEnabled; }
        }

        public bool UseUpdatedSecondaryERALogic
        {
            get { return _useUpdatedSecondaryERALogic; }
        }

        public bool InstitutionalBillingEnabled
        {
            get { return _institutionalBillingEnabled; }
        }

        public List<String> ClearinghousesEnabled { get; private set; }

        public static bool EncounterApprovedCaseSelectorEnabled
        {
            get { return CustomerSettingsController.Instance._encounterApprovedCaseSelectorEnabled; }
        }

        public static bool PmsEnabled
        {
            get { return CustomerSettingsController.Instance._pmsEnabled; }
        }

        public static bool IsLockedCustomer
        {
            get
            {
                return CustomerSettingsController.Instance._isLockedCustomer;
            }
        }
        #endregion

        /// <summary>
        /// The claim-settings edition value that IsNewMode is compared against.
        /// </summary>
        internal const int _NEW_MODE_VALUE_ = 2;

        private DataSet GetData()
        {
            DataSet result = null;
            // Cleared before any call, so a failure at any point below leaves the customer
            // reported as not locked.
            _isLockedCustomer = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
                QueryServiceResponse queryServiceResponseGet = customerBroker.GetClaimSettings();
                // A failed response is handed to the handler and result stays null, but the
                // feature and customer-detail calls below still run.
                if (!queryServiceResponseGet.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(queryServiceResponseGet, "", false);
                }
                else
                {
                    result = queryServiceResponseGet.Data;
                }

                // Write the features into the instance's dictionary.
                List<string> features = customerBroker.GetFeatures(SystemSettingsController.CustomerId).Response;
                // Each name is stored as both key and value. Add throws on a name already present
                // under the case-insensitive comparer; that lands in the catch and skips the
                // locked-flag lookup.
                foreach (string key in features)
                {
                    _features.Add(key, key);
                }

                QueryServiceResponse queryServiceResponseOfGetCustomerDetail = customerBroker.GetCustomerDetail(SystemSettingsController.CustomerId);
                // Reads the LockedForPastDuePayment column of the first row of the customer-detail
                // CustomerTable.
                _isLockedCustomer = (bool)queryServiceResponseOfGetCustomerDetail.Data.Tables["CustomerTable"].DefaultView[0]["LockedForPastDuePayment"];
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return result;
        }

        public void SaveData(int claimSettingsMode)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
                // Only the mode is sent; the loaded ClaimSettingsMode and IsNewMode stay unchanged
                // until Refresh is called.
                UpdateServiceResponse updateServiceResponse = customerBroker.UpdateClaimSettings(claimSettingsMode);
                if (!updateServiceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(updateServiceResponse, "", false);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public static bool IsEHRPractice(int practiceID)
        {
            bool isEHRPractice = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse queryServiceResponseGet = practiceBroker.IsEHRPractice(practiceID);
                if (!queryServiceResponseGet.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(queryServiceResponseGet, "", false);
                }
                // Checked even after a failed response; only the exact, case-sensitive text
                // EHREnabled gives true, and any exception leaves the result false.
                if (queryServiceResponseGet.Text == "EHREnabled")
                {
                    isEHRPractice = true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return isEHRPractice;
        }

        /// <summary>
        /// Whether this feature is enabled by practice level.
        /// </summary>
        /// <returns></returns>
        public static bool IsFeatureEnabled(int practiceId, string featureKey)
        {
            // A cache miss, a null entry or an empty set all trigger a fresh broker call. A
            // practice with no enabled features is therefore fetched again on every check, even
            // though its empty set was cached.
            if (!CustomerSettingsController.Instance._enabledFeaturesForPractice.TryGetValue(practiceId, out var featureKeys)
                || featureKeys == null
                || featureKeys.Count == 0)
            {
                IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
                List<String> featureNames = practiceBroker.GetEnabledFeatures(practiceId);

                featureKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string featureName in featureNames) {
                    // Duplicate names from the broker are skipped here, since Add would throw on a
                    // second copy.
                    if (!featureKeys.ContainsKey(featureName))
                    {
                        featureKeys.Add(featureName, featureName);
                    }
                }

                // Cache the result for 1 hour
                CustomerSettingsController.Instance._enabledFeaturesForPractice.Add(practiceId, featureKeys, DateTime.Now.AddHours(1));
            }

            // Case-insensitive through the dictionary's comparer.
            return featureKeys.ContainsKey(featureKey);
        }

        public static bool IsSendStatementsEnhancementsEnabled
        {
            get
            {
                return IsFeatureEnabled("dark-feature.send-statements-enhancements");
            }
        }

        /// <summary>
        /// Whether dark feature exists in the feature list.
        /// </summary>
        /// <returns></returns>
        public static bool IsFeatureEnabled(string featureKey)
        {
            string v;
            // Checks the customer-wide set filled by Refresh, not the per-practice cache; only the
            // presence of the key matters, and a null set gives false.
            return CustomerSettingsController.Instance._features != null && CustomerSettingsController.Instance._features.TryGetValue(featureKey, out v);
        }
        public static bool IsNotesUnpaidInsReportEnabled
        {
            get
            {
                return IsFeatureEnabled("dark-feature.notes-unpaid-ins-report");
            }
        }
        public static bool AreContractsFeesEnhancementsEnabled
        {
            get
            {
                return IsFeatureEnabled("dark-feature.contracts-fees-enhancements");
            }
        }

        #region Embedded Types

        /// <summary>
        /// Filled from the AddressLine1, AddressLine2, City, State and Zip columns of the first
        /// claim-settings row; because it is a struct, CompanyAddress returns it by value.
        /// </summary>
        public struct Address
        {
            public string Address1;
            public string Address2;
            public string City;
            public string State;
            public string Zip;
        }

        #endregion

        #region Thread-Safe

        /// <summary>
        /// Used only by Instance to guard creation of the singleton.
        /// </summary>
        private static object objLock = new Object();
        #endregion
    }
}
