/*
 * Holds string constants naming error conditions, grouped by area: general failures,
 * authentication, customer, user, practice, permission and role, email, password and identifiers,
 * patient records and database access. Callers compare or pass these plain strings directly, with
 * no parsing.
 */
namespace Norvavo.Superbill.Windows.Tasks.Data
{
    /// <summary>
    /// Because each member is const, its value is copied into every assembly that uses it at build
    /// time, so a changed value reaches callers only after they are rebuilt.
    /// </summary>
    public static class ErrorCodes
    {
        public const string UnknownError = "ERROR_UNKNOWN";

        public const string IllegalOperation = "ERROR_ILLEGAL_OPERATION";
        public const string ServiceUnavailable = "ERROR_SERVICE_UNAVAILABLE";
        
        public const string InvalidArguments = "ERROR_INVALID_ARGUMENTS";

        public const string NotAuthenticated = "ERROR_USER_NOT_AUTHENTICATED";
        public const string NotAuthorized = "ERROR_USER_NOT_AUTHORIZED";

        public const string DatabaseNotRegistered = "ERROR_DATABASE_NOT_REGISTERED";

        public const string CustomerNotFound = "ERROR_CUSTOMER_NOT_FOUND";
        public const string CustomerNotActive = "ERROR_CUSTOMER_NOT_ACTIVE";
        public const string CustomerLocked = "ERROR_CUSTOMER_LOCKED";
        public const string CustomerCancelled = "ERROR_CUSTOMER_CANCELLED";

        public const string UserNotFound = "ERROR_USER_NOT_FOUND";
        public const string UserLocked = "ERROR_USER_LOCKED";
        public const string UserLockedNow = "ERROR_USER_LOCKED_NOW";
        public const string UserNotAssociatedToCustomer = "ERROR_USER_NOT_ASSOCIATED_TO_CUSTOMER";
        public const string UserNotAssociatedToPractice = "ERROR_USER_NOT_ASSOCIATED_TO_PRACTICE";
        public const string UserTypeNotFound = "ERROR_USER_TYPE_NOT_FOUND";

        public const string PracticeNotFound = "ERROR_PRACTICE_NOT_FOUND";

        public const string PermissionDoesNotExist = "ERROR_PERMISSION_DOES_NOT_EXIST";
        public const string PermissionAndRoleVisibilityDoesNotMatch = "ERROR_PERMISSION_ROLE_VISIBILITY_DOES_NOT_MATCH";

        public const string RoleDoesNotExist = "ERROR_ROLE_DOES_NOT_EXIST";
        /// <summary>
        /// Not every value starts with ERROR_: this one starts with CANNOT_ and the three Db
        /// constants start with DB_ERROR_, so a check by prefix does not match them.
        /// </summary>
        public const string CannotDeleteRoleWithUserAssigned = "CANNOT_DELETE_ROLE_WITH_USER_ASSIGNED";

        public const string InvalidEmailAddress = "ERROR_INVALID_EMAIL_ADDRESS";
        public const string EmailAlreadyExists = "ERROR_EMAIL_ALREADY_EXISTS";

        public const string PasswordRequirementNotMet = "ERROR_PASSWORD_REQUIREMENT";
        /// <summary>
        /// The member name says password but the value says credentials, so code that matches on
        /// text must use the value string.
        /// </summary>
        public const string InvalidPassword = "ERROR_INVALID_CREDENTIALS";
        public const string MissingUserID = "ERROR_MISSING_USER_ID";
        public const string MissingCustomerID = "ERROR_MISSING_CUSTOMER_ID";

        public const string PatientDoesNotExist = "ERROR_PATIENT_DOES_NOT_EXIST";
        public const string PracticeDoesNotExist = "ERROR_PRACTICE_DOES_NOT_EXIST";

        public const string DbOpenConnectionError = "DB_ERROR_CANNOT_OPEN_CONNECTION";
        public const string DbQueryExecuteError = "DB_ERROR_QUERY_EXECUTION";
        public const string DbDataBindingError = "DB_ERROR_DATA_BINDING";
    }
}
