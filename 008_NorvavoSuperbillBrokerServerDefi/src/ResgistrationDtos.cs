/*
 * Plain data holders for security checks, account signup and login outcomes. CheckSecurityResponse
 * reports key validity, authentication, authorization and missing permissions. AccountSignup
 * gathers credentials, company, admin, billing, payment, plan and analytics details, and derives
 * the trailing card and bank digits. AnalyticsSessionObject keeps campaign tracking strings, and
 * LoginReport pairs a login state with a message.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public class CheckSecurityResponse
    {
        public bool CustomerKeyValid;
        public int CustomerId;
        public bool Authenticated;
        public bool Authorized;
        /// <summary>
        /// Lists the permissions that were lacking; the field stays null until it is assigned.
        /// </summary>
        public IList<SecurityPermission> PermissionsMissing;
        public string SecurityResult;
        public bool SecurityResultSuccess;
    }

    public class AccountSignup
    {
        // Signup User/Password
        public string SignupUserName;
        public string SignupPassword;

        // Customer Info
        public string CompanyName;
        public int CompanyID;
        public string CompanyKey;

        // Admin User Info
        public string AdminFirstName;
        public string AdminLastName;
        public string AdminEmail;
        public string AdminPassword;
        public string AdminPasswordHash;

        // Billing Information
        public string BillingPhone;
        public string BillingAddress;
        public string BillingCity;
        public string BillingState;
        public string BillingZip;

        // Credit Card Info
        public bool PaymentbyCredit;
        public string CreditNameOnCard;
        public CreditCardType CreditCardType;
        public string CreditCardTypeName;
        public string CreditNumber;
        public int CreditExpMonth;
        public int CreditExpYear;
        public int CreditVerificationNumber;

        // Bank Info
        public string BankName;
        public string BankRoutingNumber;
        public string BankAccountNumber;
        public string BankAccountName;

        // General information
        public string NumOfPhysicians;
        public string NumOfPhysiciansDescription;

        public string Referral;
        public string ReferralDescription;

        // Plan
        public SubscriptionType Subscription = SubscriptionType.Trial;

        // Support Plan Info
        public SupportPlanType SupportPlan = SupportPlanType.None;

        // Plan Description
        public string SubsciptionPlanText;
        public string SupportPlanText;

        // Billing data source
        public enum DataSourceType
        {
            Unspecified,
            Blank,
            Prepopulated
        }
        public DataSourceType DataSource = DataSourceType.Unspecified;

        // Other data
        public DateTime OrderDate;
        public AnalyticsSessionObject Analytics;

        public string SecureCreditCardNumber
        {
            get
            {
                // This takes the last four characters directly, so a number of exactly four
                // characters returns all four. CreditNumber must be non-null and at least four
                // characters long, or Substring throws.
                return CreditNumber.Substring(CreditNumber.Length - 4);
            }
        }

        public string CreditLastFour
        {
            get
            {
                // Unlike SecureCreditCardNumber, this goes through GetLastFour, which returns an
                // empty string for numbers of four characters or fewer.
                return GetLastFour(CreditNumber);
            }
        }

        public string BankLastFour
        {
            get
            {
                return GetLastFour(BankAccountNumber);
            }
        }

        private string GetLastFour(string number)
        {
            // More than four characters are required: "12345678" gives "5678", "1234" gives an
            // empty string, and a null number throws.
            if (number.Length > 4)
                return number.Substring(number.Length - 4);
            return "";
        }
    }

    public class AnalyticsSessionObject
    {
        public String Source;
        public String Medium;
        public String Term;
        public String Content;
        public String Campaign;
        public String Segment;
        public String NumVisits;
    }

    public class LoginReport
    {
        public enum LoginState
        {
            NotAuthenticated,
            AuthenticatedNeedCustomer,
            Authenticated,
            LockedOut,
            LockedOutNow,
            PasswordExpired,
            PasswordMatch,
            BadPassword,
            CustomerSelectionInvalid
        }

        /// <summary>
        /// Message stays empty unless the two-argument constructor supplies one.
        /// </summary>
        public string Message = String.Empty;

        public LoginState State = LoginState.NotAuthenticated;

        public LoginReport(LoginState state)
        {
            State = state;
        }

        public LoginReport(LoginState state, string message)
        {
            State = state;
            Message = message;
        }
    }
}
