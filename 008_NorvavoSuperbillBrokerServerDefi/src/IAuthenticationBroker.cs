using System.Collections;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Defines the broker for security and login operations.
    /// </summary>
    public interface IAuthenticationBroker
    {
        /// <summary>
        /// Authenticates a user against the database, returning user information if the
        /// user is found.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.
        /// By defaut for backward-compatibility this should be the hash of the password, technically the password itself
        /// if hashIsPassword is true.  Frankly that should never be true in this stage of our product development.
        /// </param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <returns>As a data set, authentication information and user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        [System.ObsoleteAttribute("Call the new Login method instead (with the additional plain password param", false)]
        QueryServiceResponse Login(string userName, string hash, bool hashIsPassword);
        /// <summary>
        /// Authenticates a user against the database, returning user information if the
        /// user is found.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.</param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <param name="password"> The plain (not hashed) text password</param>
        /// <returns>As a data set, authentication information and user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, string password);

        /// <summary>
        /// Authenticates a user against the database, ensuring that the user has the required permissions,
        /// returning user information if the
        /// user is found.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.</param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <param name="options">Client Options associated with the user.</param>
        /// /// <param name="password"> The plain (not hashed) text password</param>
        /// <returns>As a data set, authentication information and user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        QueryServiceResponse LoginWithClientOptions(string userName, string hash, bool hashIsPassword, string password, string[] options);

        /// <summary>
        /// Terminates the session.
        /// </summary>
        void Logout();

        /// <summary>
        /// Authenticates a user against the database, returning shared user information if the
        /// user is found, and is a shared user, and the customerID is passed.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.</param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <param name="customerID">The ID of the customer to which the shared user is associated.</param>
        /// <returns>As a data set, authentication information and shared user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        [System.ObsoleteAttribute("Call the new Login method instead (with the additional plain password param", false)]
        QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, int customerID);
        /// <summary>
        /// Authenticates a user against the database, returning shared user information if the
        /// user is found, and is a shared user, and the customerID is passed.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.</param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <param name="customerID">The ID of the customer to which the shared user is associated.</param>
        /// <param name="password">The plain string of the user password</param>
        /// <returns>As a data set, authentication information and shared user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, int customerID, string password);

        /// <summary>
        /// Authenticates a user against the database, ensuring that the user has the required permissions,
        /// returning shared user information if the
        /// user is found, and is a shared user, and the customerID is passed.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="hash">The password, hashed and encoded, against which to authenticate the user.</param>
        /// <param name="hashIsPassword">Flag to control behavior.  If true then the the implementation method will hash the hash for authentication
        /// purposes.  Again, only use this flag during testing phases, not in production code base.</param>
        /// <param name="customerID">The ID of the customer to which the shared user is associated.</param>
        /// <param name="options">Client Options associated with the user.</param>
        /// <param name="password">The plain string of the user password</param>
        /// <returns>As a data set, authentication information and shared user information about the user, if the user is found.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        QueryServiceResponse LoginWithClientOptions(string userName, string hash, bool hashIsPassword, int customerId, string password, string[] options);

        /// <summary>
        /// Authenticates a user against the database, returning user information if the token is valid.
        /// </summary>
        /// <param name="tokenString">A serialized and encrypted authentication token.</param>
        /// <param name="keyFilePath">The path to the key file to decrypt the token.</param>
        /// <returns>As a data set, the user information about the user, if the authentication token is valid.
        /// If not found, authenticationInfoDataReader will be false.</returns>
        QueryServiceResponse Login(string tokenString, string keyFilePath);

        /// <summary>
        /// Generates an authentication token to allow inter-application logins without re-login.
        /// </summary>
        /// <returns>Authentication token.</returns>
        QueryServiceResponse GetAuthenticationToken();

        /// <summary>
        /// Retrieves security settings.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>Service response.</returns>
        QueryServiceResponse GetSecuritySettings(string userName);

        /// <summary>
        /// Retrieves security settings.
        /// </summary>
        /// <returns>Service response.</returns>
        QueryServiceResponse GetSecuritySettings();

        /// <summary>
        /// Retrieve a list of the user permissions.
        /// </summary>
        /// <param name="userName">The user name for which to retrieve permissions</param>
        /// <returns>Service response.</returns>
        QueryServiceResponse GetUserPermissions(string userName);

        /// <summary>
        /// Updates security settings on the portal's authentication application.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response.</returns>
        UpdateServiceResponse UpdateSecuritySettings(DataSet data);

        /// <summary>
        /// Get the secret question the user must answer to reset their password.
        /// </summary>
        /// <param name="userName">The user name for which to get the secret question.</param>
        /// <returns>Service response containing the secret question if found.</returns>
        [System.ObsoleteAttribute("We don't do secret question/answers anymore", false)]
        QueryServiceResponse GetSecretQuestion(string userName);

        /// <summary>
        /// Takes an old user hash, a new password hash, a secret question, and an answer hash to be stored for password reset,
        /// and sets them as the user's password credentials in the database.  If the hashIsPassword parameter == true, then
        /// the hashes are hashed again before storing or comparing.
        /// </summary>
        /// <param name="userName">the user's login</param>
        /// <param name="oldHash">the old password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="passwordHash">the new password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="secretQuestion">the string representation of the question to ask to the user to allow a password reset</param>
        /// <param name="answerHash">the hashed answer to the question, or if hashIsPassword == true, the plain text answer</param>
        /// <param name="oldHashIsPassword">if true, just test and store the oldHash, passwordHash, and answerHash without further hashing on the server</param>
        UpdateServiceResponse SetPassword(string userName, string oldHash, string passwordHash, string secretQuestion, string answerHash, bool oldHashIsPassword);
        /// <summary>
        /// Takes an old user hash, a new password hash, a secret question, and an answer hash to be stored for password reset,
        /// and sets them as the user's password credentials in the database.  If the hashIsPassword parameter == true, then
        /// the hashes are hashed again before storing or comparing.
        /// </summary>
        /// <param name="userName">the user's login</param>
        /// <param name="oldHash">the old password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="passwordHash">the new password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="secretQuestion">the string representation of the question to ask to the user to allow a password reset</param>
        /// <param name="answerHash">the hashed answer to the question, or if hashIsPassword == true, the plain text answer</param>
        /// <param name="oldHashIsPassword">if true, just test and store the oldHash, passwordHash, and answerHash without further hashing on the server</param>
        /// /// <param name="oldPassword">the plain password hash unsecured</param>
        /// <param name="password">the new plain password -the password that is passed is tested to check if the new password has been used previously</param>
        /// <param name="secretAnswer"> A users secret Answer - question and answer is being phased out so can be passed with whitespace.</param>
        UpdateServiceResponse SetPassword(string userName, string oldHash, string passwordHash, string secretQuestion, string answerHash, bool oldHashIsPassword, string oldPassword, string password, string secretAnswer);

        /// <summary>
        /// Takes a user hash, a secret question, and an answer hash to be stored for password reset,
        /// and sets them as the user's secret question credentials in the database.  If the hashIsPassword parameter == true, then
        /// the hashes are hashed again before storing or comparing.
        /// </summary>
        /// <param name="userName">the user's login</param>
        /// <param name="passwordHash">the password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="secretQuestion">the string representation of the question to ask to the user to allow a password reset</param>
        /// <param name="answerHash">the hashed answer to the question, or if hashIsPassword == true, the plain text answer</param>
        [System.ObsoleteAttribute("We don't do secret question/answers anymore", false)]
        UpdateServiceResponse SetSecretQuestion(string userName, string passwordHash, string secretQuestion, string answerHash);
        /// <summary>
        /// Takes a user hash, a secret question, and an answer hash to be stored for password reset,
        /// and sets them as the user's secret question credentials in the database.  If the hashIsPassword parameter == true, then
        /// the hashes are hashed again before storing or comparing.
        /// </summary>
        /// <param name="userName">the user's login</param>
        /// <param name="passwordHash">the password hash, or if hashIsPassword == true, just the password</param>
        /// <param name="secretQuestion">the string representation of the question to ask to the user to allow a password reset</param>
        /// <param name="answerHash">the hashed answer to the question, or if hashIsPassword == true, the plain text answer</param>
        /// <param name="password">the new plain password</param>
        /// <param name="secretAnswer">The plain secret answer.</param>
        [System.ObsoleteAttribute("We don't do secret question/answers anymore", false)]
        UpdateServiceResponse SetSecretQuestion(string userName, string passwordHash, string secretQuestion, string answerHash, string password, string secretAnswer);

        /// <summary>
        /// Changes the user's password skipping the current password check assuming the value passed
        /// is a valid new password.
        /// </summary>
        /// <param name="userID">The userID of the user to update</param>
        /// <param name="passwordHash">The hash of the new password</param>
        /// <returns>Service response.</returns>
        UpdateServiceResponse SetPassword(int userID, string passwordHash);

        /// <summary>
        /// Changes the user's password skipping the current password check assuming the value passed
        /// is a valid new password.
        /// </summary>
        /// <param name="userID">The userID of the user to update</param>
        /// <param name="passwordHash">The hash of the new password</param>
        /// <param name="password">Plain string of the new password.</param>
        /// <returns>Service response.</returns>
        UpdateServiceResponse SetPassword(int userID, string passwordHash, string password);

        /// <summary>
        /// Gets user summaries for a customer based on input search criteria.
        /// </summary>
        /// <param name="sc">Criteria to use in searching users.</param>
        /// <returns>A list of users.</returns>
        QueryServiceResponse GetUserSummary(SearchCriteria sc);

        /// <summary>
        /// Gets user summaries for users of a given practice(filter applied).
        ///  This method is used from the wizard screen when selecting a contract to determine
        /// which users are associated with the given contract.
        /// </summary>
        /// <param name="sc">Criteria to use in searching users.</param>
        /// <param name="practiceID">The practiceID.</param>
        /// <returns>A list of users.</returns>
        [System.ObsoleteAttribute]
        QueryServiceResponse GetPracticeUsersForWizard(SearchCriteria sc, int practiceID);

        /// <summary>
        /// Gets user summaries for users of a given practice(filter applied).
        /// </summary>
        /// <param name="sc">Criteria to use in searching users.</param>
        /// <param name="practiceID">The practiceID.</param>
        /// <returns>A list of users.</returns>
        QueryServiceResponse GetPracticeUserSummary(SearchCriteria sc, int practiceID);

        /// <summary>
        /// Gets shared user summaries based on input search criteria.
        /// </summary>
        /// <param name="sc">Criteria to use in searching shared users.</param>
        /// <returns>A list of shared users.</returns>
        QueryServiceResponse GetSharedUserSummary(SearchCriteria sc);

        /// <summary>
        /// Gets detail for a user.
        /// </summary>
        /// <param name="userID">The id of the user to get.</param>
        /// <returns>A response containing user detail in result set 1, roles in set 2, groups in set 3.</returns>
        QueryServiceResponse GetUserDetail(int userID);

        /// <summary>
        /// Gets detail for a shared user.
        /// </summary>
        /// <param name="userID">The id of the shared user to get.</param>
        /// <returns>A response containing shared user detail in result set 1, roles in set 2, groups in set 3.</returns>
        QueryServiceResponse GetSharedUserDetail(int userID);

        /// <summary>
        /// Creates a user detail containing default data.
        /// </summary>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateUserDetail();

        /// <summary>
        /// Creates a shared user detail containing default data.
        /// </summary>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateSharedUserDetail();

        /// <summary>
        /// Updates users in the wizard.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        GenericResponse<System.Collections.Generic.Dictionary<string, string>> UpdateUsersFromWizard(DataSet data);

        /// <summary>
        /// Updates user detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateUserDetail(DataSet data);

        /// <summary>
        /// Updates shared user detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateSharedUserDetail(DataSet data);

        /// <summary>
        /// Store the Quest User ID for a user.
        /// </summary>
        /// <param name="userID">The unique user ID for the Norvavo user to be updated.</param>
        /// <param name="customerID">The unique customer ID of the Norvavo customer of the user</param>
        /// <param name="questID">The Quest user ID associated with the Norvavo user.</param>
        /// <returns>An UpdateServiceResponse.</returns>
        UpdateServiceResponse StoreQuestUserID(int userID, int customerID, string questID);

        /// <summary>
        /// Removes an association of a user to a given practice.  If the resulting user has no more associations,
        /// that user will also be deleted.
        /// </summary>
        /// <param name="userID">The unique user ID of the user to delete from the practice.</param>
        /// <param name="practiceID">The unique practice ID of the practice from which to disassociate.</param>
        UpdateServiceResponse DeleteUserPractice(int userID, int practiceID);

        /// <summary>
        /// Removes a user's association with a customer.  This may result in the user no longer being able to log-in
        /// to Norvavo.
        /// </summary>
        /// <param name="userID">The unique user ID of the user to remove from the customer and its associated practices.</param>
        UpdateServiceResponse DeleteUserCustomerAssocation(int userID);

        /// <summary>
        /// Removes a shared user's association to a practice.  Also deletes the shared user.
        /// </summary>
        /// <param name="userID">The id of the shared user to delete (disassociate).</param>
        /// <param name="practiceID">The practice to which the user shall be disassociated.</param>
        /// <returns>Service response.</returns>
        UpdateServiceResponse DeleteSharedUser(int userID, int practiceID = 0);

        /// <summary>
        /// Gets group summaries based on input search criteria.
        /// </summary>
        /// <param name="sc">Criteria to use in searching groups.</param>
        /// /// <param name="applicationName">Name of the application to use in searching groups.</param>
        /// <returns>A list of groups.</returns>
        QueryServiceResponse GetGroupSummary(SearchCriteria sc, string applicationName);

        /// <summary>
        /// Gets group detail for a group.
        /// </summary>
        /// <param name="groupID">The id of the group to get.</param>
        /// <returns>A response containing group detail in result set 1, users in set 2, permissions in set 3.</returns>
        QueryServiceResponse GetGroupDetail(int groupID);

        /// <summary>
        /// Creates a group detail containing default data.
        /// </summary>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateGroupDetail();

        /// <summary>
        /// Updates group detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateGroupDetail(DataSet data);

        /// <summary>
        /// Deletes group
        /// </summary>
        /// <param name="groupID">The unique group ID for the group to delete.</param>
        /// <returns>An UpdateServiceResponse</returns>
        UpdateServiceResponse DeleteGroup(int groupID);

        /// <summary>
        /// Gets list of all permissions, several descriptors of the permission, and its associated application
        /// </summary>
        /// <returns>Permission Summaries</returns>
        QueryServiceResponse GetPermissionSummary();

        /// <summary>
        /// Gets list of all permissions, several descriptors of the permission, and its associated application
        /// based on a provided username.  If username is left blank, get list of all permissions only.
        /// </summary>
        /// <param name="userName">The user name for which to retrieve permissions.</param>
        /// <returns>Permission Details</returns>
        /// <remarks>Please note that this method returns permissions that belong to a group even if the
        /// user does not have that group assigned.
        /// </remarks>
        QueryServiceResponse GetPermissionsDetailByUserName(string userName);

        /// <summary>
        /// Gets list of all permissions within a list of group ids
        /// </summary>
        /// <param name="groups">A collection of groups for which to retrieve permissions.</param>
        /// <returns>Permissions belonging to provided groups.  Each entry in the collection set contains a Group Unique ID.</returns>
        QueryServiceResponse GetPermissionsDetailByGroups(IList groups);

        /// <summary>
        /// Gets detail for the current user.
        /// </summary>
        /// <returns>A response containing current user detail in result set 1, permissions in set 2, groups in set 3.</returns>
        QueryServiceResponse GetOwnUserDetail();

        /// <summary>
        /// Updates current user detail.
        /// </summary>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateOwnUserDetail(DataSet data);

        /// <summary>
        /// Given a username, find the user id of the user.
        /// </summary>
        /// <param name="userName">The username for which to get the user id.</param>
        /// <returns>Service response containing the user id associated with the username.</returns>
        QueryServiceResponse GetUserIdFromUserName(string userName);

        /// <summary>
        /// Associates user to a customer
        /// </summary>
        /// <param name="customerID">The unique custoemr ID for the customer to which the user should be associated.</param>
        /// <returns>An UpdateServiceResponse.</returns>
        UpdateServiceResponse AssociateUserToCustomer(int customerID);

        /// <summary>
        /// Associates or disassociates the user from a practice in the current customer.
        /// </summary>
        /// <param name="practiceID">The practice to or from which the user will be associated or disassociated.</param>
        /// <param name="associate">True to associate to a user, false to disassociate.</param>
        /// <returns>Service response.</returns>
        [System.Obsolete("Is this still used?  Call the overload which takes a userID parameter instead (or remove this Obsolete attribute) 2011-06-01 jqp", true)]
        UpdateServiceResponse UpdateUserToPracticeAssociation(int practiceID, bool associate);

        /// <summary>
        /// Associates or disassociates the user from a practice in the current customer.
        /// </summary>
        /// <param name="userID">The user whose associations should be updated.</param>
        /// <param name="practiceID">The practice to or from which the user will be associated or disassociated.</param>
        /// <param name="associate">True to associate to a user, false to disassociate.</param>
        /// <returns>Service response.</returns>
        UpdateServiceResponse UpdateUserToPracticeAssociation(int userID, int practiceID, bool associate);

        /// <summary>
        /// Gets user role summaries based on input search criteria.
        /// </summary>
        /// <param name="sc">Criteria to use in searching user roles.</param>
        /// <returns>A list of user roless.</returns>
        QueryServiceResponse GetUserRoleSummary(SearchCriteria sc);

        /// <summary>
        /// Deletes a user role.
        /// </summary>
        /// <param name="id">The user role id to delete.</param>
        /// <returns>The updated dataset and error message, if any.</returns>
        UpdateServiceResponse DeleteUserRole(int id);

        /// <summary>
        /// Gets detail for a user role.
        /// </summary>
        /// <param name="userRoleID">The id of the userRole to get.</param>
        /// <returns>A response containing userRole detail in result set 1, title in set 2, permissions in set 3.</returns>
        QueryServiceResponse GetUserRoleDetail(int userRoleID);

        /// <summary>
        /// Updates user role detail.
        /// </summary>
        /// <param name="data">The dataset with the user role to update.</param>
        /// <returns>The updated dataset and error message, if any.</returns>
        UpdateServiceResponse UpdateUserRoleDetail(DataSet data);

        /// <summary>
        /// Creates a user role detail containing default data.
        /// </summary>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateUserRoleDetail();

        /// <summary>
        /// Gets all user roles.
        /// </summary>
        /// <returns>List of all user roles</returns>
        QueryServiceResponse GetUserRoleList();

        /// <summary>
        /// Retrieve past due status
        /// </summary>
        /// <param name="customerID">The customer for which to get its past due status.</param>
        /// <returns>Past due status</returns>
        QueryServiceResponse GetPastDueStatus(int customerID);

        /// <summary>
        /// Get the session ID for the given practice
        /// </summary>
        System.Guid CreateSession(int practiceId);

        /// <summary>
        /// Given a session identifier, obtain the SSO token
        /// </summary>
        /// <param name="sessionId">String to denote session identifier</param>
        string CreateSsoToken(string sessionId);

        /// <summary>
        /// Records a login audit entry for the practice identified by this Guid.
        /// </summary>
        void AuditLogin(System.Guid practiceGuid);

        /// <summary>
        /// Records a lock or unlock action for a user; this overload identifies the user by user id
        /// and customer id and carries the IP address.
        /// </summary>
        void AuditLockUser(long userId, long customerId, string ipAddress, string action, string modifiedBy);
        
        /// <summary>
        /// Same audit entry, with the user identified by user name only and no IP address.
        /// </summary>
        void AuditLockUser(string username, string action, string modifiedBy);

        /// <summary>
        /// Gets if the use can access a feature for a particular practice.
        /// </summary>
        /// <param name="practiceID">The practice ID to determine if available.</param>
        /// <param name="featureName">The feature name to determine if it is available.</param>
        /// <returns>True/false if the feature is available.</returns>
        bool GetUserControllableFeatureAccessFlag(int practiceID, string featureName);

        /// <summary>
        /// Returns true if the user is only an Admin level user, and does not have permissions to any practice.
        /// </summary>
        bool HasUserAccessForPracticeEligibilitySettings(int customerID, int userID);

        /// <summary>
        /// Gets whether or not user is allowed to access Norvavo Analytics
        /// </summary>
        bool NorvavoAnalyticsUserAuthorization();

        /// <summary>
        /// Updates the session record to keep the session alive
        /// </summary>
        System.Guid CreateAuthorizationToken(string SessionToken);

        /// <summary>
        /// Used for multi-factor authentication.  Takes a communication system and target destination
        /// and passes it to the backend service to set the delivery method and destination for the
        /// multi-factor auth code.
        /// </summary>
        string RequestMultifactorChallenge(string method, string methodValue);

        /// <summary>
        /// Used for multi-factor authentication.  Takes the user input and sends it to the backend
        /// service to see if it's a valid code.
        /// </summary>
        string RespondToMultifactorChallenge(string code);
    }
}
