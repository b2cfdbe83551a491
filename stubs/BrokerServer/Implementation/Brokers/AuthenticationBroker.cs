// Stands in for the broker server's AuthenticationBroker (serves IAuthenticationBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Security;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AuthenticationBroker : BrokerBase, IAuthenticationBroker
    {
        // The refusal codes LoginController handles.
        private const string NoAuth = "NoAuth", LockedOut = "LockedOut", LockedOutNow = "LockedOutNow", PasswordMatch = "PasswordMatch",
            CustomerSelectionInvalid = "CustomerSelectionInvalid", CustomerCancelled = "CustomerCancelled";

        /// <summary>
        /// The hash the client sends for a password: SHA-1 of its UTF-16 bytes, upper-case hex.
        /// </summary>
        public static string Hash(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
                return string.Concat(sha1.ComputeHash(Encoding.Unicode.GetBytes(password)).Select(b => b.ToString("X2")));
        }

        public static bool PasswordMatches(string userName, string hash)
        {
            DataTable user = Store.Copy("USERS", Store.Eq("UserName", userName ?? ""));
            return user.Rows.Count == 1 && !(bool)user.Rows[0]["LockedOut"] && string.Equals((string)user.Rows[0]["PasswordHash"], hash, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks the name and password hash; a wrong hash counts toward the customer's lockout
        /// attempts. A user of several customers who names none gets USERCUSTOMERS to choose from;
        /// otherwise the answer holds UserInfo, Permissions and CustomerCustomization, the options
        /// (no multifactor step) in Text and the customer's id in TotalRecords, and the session
        /// goes into the call context.
        /// </summary>
        private static QueryServiceResponse SignIn(string userName, string hash, int? customerId)
        {
            lock (Store.Sync)
            {
                DataRow user = Store.Table("USERS").Select(Store.Eq("UserName", userName ?? "")).FirstOrDefault();
                if (user == null || !(bool)user["Active"])
                    return new QueryServiceResponse(NoAuth, null);
                int userId = (int)user["UserID"];
                int[] customers = Store.Table("USERCUSTOMER").Select(Store.Eq("UserID", userId)).Select(r => (int)r["CustomerID"]).ToArray();
                if ((bool)user["LockedOut"])
                    return new QueryServiceResponse(LockedOut, null);
                if (!string.Equals((string)user["PasswordHash"], hash, StringComparison.OrdinalIgnoreCase))
                {
                    user["FailedAttempts"] = (int)user["FailedAttempts"] + 1;
                    DataRow setting = customers.Length == 0 ? null : Store.Table("SECURITYSETTING").Select(Store.Eq("CustomerID", customers[0])).FirstOrDefault();
                    bool lockNow = setting != null && (int)setting["LockoutAttempts"] > 0 && (int)user["FailedAttempts"] >= (int)setting["LockoutAttempts"];
                    if (lockNow)
                        user["LockedOut"] = true;
                    user.Table.AcceptChanges();
                    return new QueryServiceResponse(lockNow ? LockedOutNow : NoAuth, null);
                }
                user["FailedAttempts"] = 0;
                user.Table.AcceptChanges();

                SecurityPermission[] permissions = Permissions(userId);
                var data = new DataSet();
                DataTable info = Store.Copy("USERS", Store.Eq("UserID", userId), null, "UserInfo");
                info.Columns.Remove("PasswordHash");
                info.Columns.Add("UserEmail", typeof(string), "EmailAddress");
                data.Tables.Add(info);
                DataTable granted = data.Tables.Add("Permissions");
                granted.Columns.Add("PermissionValue", typeof(int));
                foreach (SecurityPermission permission in permissions)
                    granted.Rows.Add((int)permission);

                int chosen = 0;
                if (customerId == null && customers.Length > 1)
                {
                    DataTable choices = Store.Copy("CustomerTable", "CustomerID IN (" + string.Join(",", customers) + ")", "CompanyName", "USERCUSTOMERS");
                    data.Tables.Add(choices);
                }
                else
                {
                    chosen = customerId ?? (customers.Length == 1 ? customers[0] : 0);
                    if (!customers.Contains(chosen))
                        return new QueryServiceResponse(CustomerSelectionInvalid, null);
                    if (true.Equals(Store.Value("CustomerTable", chosen, "Cancelled")))
                        return new QueryServiceResponse(CustomerCancelled, null);
                    data.Tables.Add("CustomerCustomization").Columns.Add("CustomizationDMSFile", typeof(Guid));
                }
                SecurityChecker.Instance.SetUser(userName, permissions, userId, chosen, (Guid)user["UserGUID"]);
                data.AcceptChanges();
                return new QueryServiceResponse(data) { Text = "{\"NeedMfa\":false,\"MfaOptions\":[]}", TotalRecords = chosen };
            }
        }

        /// <summary>
        /// USERPERMISSION: "*" grants every permission, a name grants or (Granted false) takes away one;
        /// a name SecurityPermission does not hold is skipped.
        /// </summary>
        private static SecurityPermission[] Permissions(int userId)
        {
            var permissions = new HashSet<SecurityPermission>();
            foreach (DataRow row in Store.Copy("USERPERMISSION", Store.Eq("UserID", userId)).Rows)
            {
                string name = (string)row["Permission"];
                SecurityPermission one;
                IEnumerable<SecurityPermission> named = name == "*"
                    ? Enum.GetValues(typeof(SecurityPermission)).Cast<SecurityPermission>().Where(p => p != SecurityPermission.Unknown)
                    : Enum.TryParse(name, out one) ? new[] { one } : new SecurityPermission[0];
                if ((bool)row["Granted"])
                    permissions.UnionWith(named);
                else
                    permissions.ExceptWith(named);
            }
            return permissions.ToArray();
        }

        private static DataTable SecuritySetting(int customerId)
        {
            return Store.Copy("SECURITYSETTING", Store.Eq("CustomerID", customerId));
        }

        public QueryServiceResponse Login(string userName, string hash, bool hashIsPassword) => SignIn(userName, hash, null);
        public QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, string password) => SignIn(userName, hash, null);
        public QueryServiceResponse LoginWithClientOptions(string userName, string hash, bool hashIsPassword, string password, string[] options) => SignIn(userName, hash, null);
        public void Logout() => SignOut();
        public QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, int customerID) => SignIn(userName, hash, customerID);
        public QueryServiceResponse Login(string userName, string hash, bool hashIsPassword, int customerID, string password) => SignIn(userName, hash, customerID);
        public QueryServiceResponse LoginWithClientOptions(string userName, string hash, bool hashIsPassword, int customerId, string password, string[] options) => SignIn(userName, hash, customerId);
        public QueryServiceResponse Login(string tokenString, string keyFilePath) => throw Uncalled();

        /// <summary>
        /// A token for the web pages the client opens signed in: a new session of the user
        /// (USERSESSION), answered as its one value.
        /// </summary>
        public QueryServiceResponse GetAuthenticationToken()
        {
            SecurityChecker.SecuritySession session = Session();
            var data = Store.Blank("USERSESSION");
            Guid id = Guid.NewGuid();
            data.Tables[0].Rows.Add(null, id, session.UserId, session.CustomerId, null, DateTime.Now);
            Store.Save(data, "USERSESSION");
            var token = new DataTable("AuthenticationToken");
            token.Columns.Add("Token", typeof(string));
            token.Rows.Add(id.ToString("N"));
            return Query(token);
        }

        /// <summary>
        /// SECURITYSETTING of the customer the user signs in to (the password policy, lockout and
        /// screen-lock settings). Asked for during sign-in, a refused one too (the lockout texts
        /// name its contacts), so it needs no session.
        /// </summary>
        public QueryServiceResponse GetSecuritySettings(string userName)
        {
            DataTable user = Store.Copy("USERS", Store.Eq("UserName", userName ?? ""));
            if (user.Rows.Count == 0)
                return QueryRefused("No such user.");
            int customerId = SecurityChecker.Instance.HasSession ? Session().CustomerId : 0;
            if (customerId == 0)
            {
                DataTable customers = Store.Copy("USERCUSTOMER", Store.Eq("UserID", user.Rows[0]["UserID"]));
                customerId = customers.Rows.Count == 0 ? 0 : (int)customers.Rows[0]["CustomerID"];
            }
            return Query(SecuritySetting(customerId));
        }

        public QueryServiceResponse GetSecuritySettings() => Query(SecuritySetting(Session().CustomerId));

        public QueryServiceResponse GetUserPermissions(string userName) => throw Uncalled();
        public UpdateServiceResponse UpdateSecuritySettings(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, "SECURITYSETTING"));
        }

        public QueryServiceResponse GetSecretQuestion(string userName) => throw Uncalled();

        /// <summary>
        /// The user's own change: the old hash must match, the new one must differ.
        /// </summary>
        public UpdateServiceResponse SetPassword(string userName, string oldHash, string passwordHash, string secretQuestion, string answerHash, bool oldHashIsPassword)
        {
            lock (Store.Sync)
            {
                DataRow user = Store.Table("USERS").Select(Store.Eq("UserName", userName ?? "")).FirstOrDefault();
                if (user == null)
                    return new UpdateServiceResponse(NoAuth, null);
                if ((bool)user["LockedOut"])
                    return new UpdateServiceResponse(LockedOut, null);
                if (!string.Equals((string)user["PasswordHash"], oldHash, StringComparison.OrdinalIgnoreCase))
                    return new UpdateServiceResponse(NoAuth, null);
                if (string.Equals(oldHash, passwordHash, StringComparison.OrdinalIgnoreCase))
                    return new UpdateServiceResponse(PasswordMatch, null);
                user["PasswordHash"] = passwordHash;
                user.Table.AcceptChanges();
                return new UpdateServiceResponse((int)user["UserID"]);
            }
        }

        public UpdateServiceResponse SetPassword(string userName, string oldHash, string passwordHash, string secretQuestion, string answerHash, bool oldHashIsPassword, string oldPassword, string password, string secretAnswer)
            => SetPassword(userName, oldHash, passwordHash, secretQuestion, answerHash, oldHashIsPassword);

        public UpdateServiceResponse SetSecretQuestion(string userName, string passwordHash, string secretQuestion, string answerHash) => throw Uncalled();
        public UpdateServiceResponse SetSecretQuestion(string userName, string passwordHash, string secretQuestion, string answerHash, string password, string secretAnswer) => throw Uncalled();

        /// <summary>
        /// An administrator's reset of another user's password (needs EditUserAccount); unlocks the user.
        /// </summary>
        public UpdateServiceResponse SetPassword(int userID, string passwordHash)
        {
            if (!Session().HasPermission(SecurityPermission.EditUserAccount.ToString()))
                return new UpdateServiceResponse(SecurityChecker.Instance.GetSecurityViolation(SecurityPermission.EditUserAccount), null);
            lock (Store.Sync)
            {
                DataRow user = Store.Table("USERS").Rows.Find(userID);
                if (user == null)
                    return new UpdateServiceResponse(null, "No such user.");
                user["PasswordHash"] = passwordHash;
                user["LockedOut"] = false;
                user["FailedAttempts"] = 0;
                user.Table.AcceptChanges();
                return new UpdateServiceResponse(userID);
            }
        }

        public UpdateServiceResponse SetPassword(int userID, string passwordHash, string password) => SetPassword(userID, passwordHash);

        /// <summary>
        /// The columns each UserSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> UserDomains = new Dictionary<string, string[]>
        {
            { "UserName", new[] { "UserName", "FirstName", "LastName" } },
            { "UserPrimaryPhone", new[] { "WorkPhone" } },
            { "UserSecondaryPhone", new[] { "AlternativePhone" } },
            { "UserEmail", new[] { "EmailAddress" } },
        };

        /// <summary>
        /// The users among the ids (all users for null) that match the search, as USERS without
        /// the password hash, with AccountLocked and the role's name (UserRoleName).
        /// </summary>
        private static QueryServiceResponse Users(SearchCriteria sc, IEnumerable<int> ids)
        {
            string filter = ids == null ? null : "UserID IN (" + string.Join(",", ids.DefaultIfEmpty(0)) + ")";
            if (sc != null && sc.QueryDomain == "AllCustomerUsers")
                sc = new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords };
            QueryServiceResponse found = Store.Search("USERS", sc, filter, "LastName, FirstName", UserDomains);
            DataTable users = found.Data.Tables[0];
            users.Columns.Remove("PasswordHash");
            users.Columns.Add("AccountLocked", typeof(bool), "LockedOut");
            users.Columns.Add("UserRoleName", typeof(string));
            foreach (DataRow user in users.Rows)
                user["UserRoleName"] = user["UserRoleID"] == DBNull.Value ? null : Store.Value("UserRole", user["UserRoleID"], "UserRoleName");
            users.AcceptChanges();
            return found;
        }

        private static int[] CustomerUsers(int customerId) => Store.Copy("USERCUSTOMER", Store.Eq("CustomerID", customerId)).Rows.Cast<DataRow>().Select(r => (int)r["UserID"]).ToArray();

        public QueryServiceResponse GetUserSummary(SearchCriteria sc) => Users(sc, CustomerUsers(Session().CustomerId));
        public QueryServiceResponse GetPracticeUsersForWizard(SearchCriteria sc, int practiceID) => throw Uncalled();

        /// <summary>
        /// The signed-in customer's users who work in the practice (USERPRACTICE).
        /// </summary>
        public QueryServiceResponse GetPracticeUserSummary(SearchCriteria sc, int practiceID)
        {
            int[] customerUsers = CustomerUsers(Session().CustomerId);
            return Users(sc, Store.Copy("USERPRACTICE", Store.Eq("PracticeID", practiceID)).Rows.Cast<DataRow>().Select(r => (int)r["UserID"]).Where(customerUsers.Contains));
        }

        /// <summary>
        /// Every user of every customer (the service manager's list).
        /// </summary>
        public QueryServiceResponse GetSharedUserSummary(SearchCriteria sc)
        {
            Session();
            return Users(sc, null);
        }

        public QueryServiceResponse GetUserDetail(int userID)
        {
            Session();
            DataTable user = Store.Copy("USERS", Store.Eq("UserID", userID));
            if (user.Rows.Count == 0)
                return QueryRefused("The user no longer exists.");
            user.Columns.Remove("PasswordHash");
            return Query(user);
        }
        public QueryServiceResponse GetSharedUserDetail(int userID) => throw Uncalled();
        public CreateServiceResponse CreateUserDetail() => throw Uncalled();
        public CreateServiceResponse CreateSharedUserDetail() => throw Uncalled();
        public GenericResponse<System.Collections.Generic.Dictionary<string, string>> UpdateUsersFromWizard(DataSet data) => throw Uncalled();
        public UpdateServiceResponse UpdateUserDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse UpdateSharedUserDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse StoreQuestUserID(int userID, int customerID, string questID) => throw Uncalled();
        public UpdateServiceResponse DeleteUserPractice(int userID, int practiceID) => throw Uncalled();
        /// <summary>
        /// Takes the user out of the signed-in customer (and its practices); not the signed-in
        /// user.
        /// </summary>
        public UpdateServiceResponse DeleteUserCustomerAssocation(int userID)
        {
            SecurityChecker.SecuritySession session = Session();
            if (userID == session.UserId)
                return new UpdateServiceResponse(null, "You cannot remove your own user account.");
            int[] practices = Store.Copy("PRACTICE", Store.Eq("CustomerID", session.CustomerId)).Rows.Cast<DataRow>().Select(r => (int)r["PracticeID"]).ToArray();
            lock (Store.Sync)
            {
                foreach (DataRow row in Store.Table("USERCUSTOMER").Select(Store.And(Store.Eq("UserID", userID), Store.Eq("CustomerID", session.CustomerId))))
                    row.Delete();
                foreach (DataRow row in Store.Table("USERPRACTICE").Select(Store.Eq("UserID", userID)).Where(r => practices.Contains((int)r["PracticeID"])))
                    row.Delete();
                Store.Table("USERCUSTOMER").AcceptChanges();
                Store.Table("USERPRACTICE").AcceptChanges();
            }
            return new UpdateServiceResponse(userID);
        }

        /// <summary>
        /// Takes the user out of the practice, or (practice 0) deletes the user with its
        /// customers, practices and permissions; not the signed-in user.
        /// </summary>
        public UpdateServiceResponse DeleteSharedUser(int userID, int practiceID = 0)
        {
            if (userID == Session().UserId)
                return new UpdateServiceResponse(null, "You cannot delete your own user account.");
            if (practiceID != 0)
            {
                lock (Store.Sync)
                {
                    foreach (DataRow row in Store.Table("USERPRACTICE").Select(Store.And(Store.Eq("UserID", userID), Store.Eq("PracticeID", practiceID))))
                        row.Delete();
                    Store.Table("USERPRACTICE").AcceptChanges();
                }
                return new UpdateServiceResponse(userID);
            }
            return GeneralBroker.Remove("USERS", userID, "USERCUSTOMER", "USERPRACTICE", "USERPERMISSION", "USERFEATUREACCESS");
        }
        public QueryServiceResponse GetGroupSummary(SearchCriteria sc, string applicationName) => throw Uncalled();
        public QueryServiceResponse GetGroupDetail(int groupID) => throw Uncalled();
        public CreateServiceResponse CreateGroupDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateGroupDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeleteGroup(int groupID) => throw Uncalled();
        public QueryServiceResponse GetPermissionSummary() => throw Uncalled();
        public QueryServiceResponse GetPermissionsDetailByUserName(string userName) => throw Uncalled();
        public QueryServiceResponse GetPermissionsDetailByGroups(IList groups) => throw Uncalled();
        public QueryServiceResponse GetOwnUserDetail()
        {
            DataTable user = Store.Copy("USERS", Store.Eq("UserID", Session().UserId));
            user.Columns.Remove("PasswordHash");
            return Query(user);
        }

        public UpdateServiceResponse UpdateOwnUserDetail(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetUserIdFromUserName(string userName) => throw Uncalled();
        public UpdateServiceResponse AssociateUserToCustomer(int customerID) => throw Uncalled();
        public UpdateServiceResponse UpdateUserToPracticeAssociation(int practiceID, bool associate) => throw Uncalled();
        public UpdateServiceResponse UpdateUserToPracticeAssociation(int userID, int practiceID, bool associate) => throw Uncalled();
        private static readonly Dictionary<string, string[]> RoleDomains = new Dictionary<string, string[]>
        {
            { "UserRoleName", new[] { "UserRoleName" } },
            { "Description", new[] { "Description" } },
        };

        /// <summary>
        /// The signed-in customer's roles (UserRole).
        /// </summary>
        public QueryServiceResponse GetUserRoleSummary(SearchCriteria sc)
        {
            return Store.Search("UserRole", sc, Store.Eq("CustomerID", Session().CustomerId), "UserRoleName", RoleDomains);
        }

        public UpdateServiceResponse DeleteUserRole(int id)
        {
            Session();
            return GeneralBroker.Remove("UserRole", id);
        }

        public QueryServiceResponse GetUserRoleDetail(int userRoleID)
        {
            DataTable role = Store.Copy("UserRole", Store.And(Store.Eq("UserRoleID", userRoleID), Store.Eq("CustomerID", Session().CustomerId)));
            return role.Rows.Count == 0 ? QueryRefused("The user role no longer exists.") : Query(role);
        }

        /// <summary>
        /// Saves the role; a new one belongs to the signed-in customer.
        /// </summary>
        public UpdateServiceResponse UpdateUserRoleDetail(DataSet data)
        {
            int customerId = Session().CustomerId;
            foreach (DataRow row in data.Tables["UserRole"].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
            {
                row["CustomerID"] = customerId;
                row["CreatedDate"] = DateTime.Now;
            }
            return new UpdateServiceResponse(Store.Save(data, "UserRole"));
        }

        public CreateServiceResponse CreateUserRoleDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank("UserRole"));
        }
        public QueryServiceResponse GetUserRoleList() => throw Uncalled();
        
        /// <summary>
        /// The billing answer: the customer's PastDue (unpaid) and LockedForPastDuePayment flags with
        /// the texts LoginController shows for them.
        /// </summary>
        public QueryServiceResponse GetPastDueStatus(int customerID)
        {
            Session();
            DataTable status = new DataTable("PastDueStatus");
            status.Columns.Add("ShowPastDueWarning", typeof(bool));
            status.Columns.Add("ShowPastDueWarningMessage", typeof(string));
            status.Columns.Add("ShowPastDueWarningMessageNonAdmin", typeof(string));
            status.Columns.Add("LockedForPastDuePayment", typeof(bool));
            status.Columns.Add("LockedForPastDuePaymentMessage", typeof(string));
            status.Columns.Add("LockedForPastDuePaymentMessageNonAdmin", typeof(string));
            status.Rows.Add(!false.Equals(Store.Value("CustomerTable", customerID, "PastDue")),
                "Payment for this account is past due. Please update the payment method for this account.",
                "Payment for this account is past due. Please ask your account administrator to update the payment method.",
                true.Equals(Store.Value("CustomerTable", customerID, "LockedForPastDuePayment")),
                "This account is locked because payment is past due. Please update the payment method for this account.",
                "This account is locked because payment is past due. Please ask your account administrator to update the payment method.");
            status.AcceptChanges();
            return Query(status);
        }

        
        /// <summary>
        /// Records a session of the signed-in user on the practice and answers its id.
        /// </summary>
        public System.Guid CreateSession(int practiceId)
        {
            SecurityChecker.SecuritySession session = Session();
            var data = Store.Blank("USERSESSION");
            Guid id = Guid.NewGuid();
            DataRow row = data.Tables[0].NewRow();
            row["SessionGuid"] = id;
            row["UserID"] = session.UserId;
            row["CustomerID"] = session.CustomerId;
            row["PracticeID"] = practiceId;
            row["CreatedDate"] = DateTime.Now;
            data.Tables[0].Rows.Add(row);
            Store.Save(data);
            return id;
        }

        /// <summary>
        /// A single sign-on token for a session of the signed-in user (CreateSession); null for
        /// a session that is not the user's.
        /// </summary>
        public string CreateSsoToken(string sessionId)
        {
            int userId = Session().UserId;
            Guid id;
            if (!Guid.TryParse(sessionId, out id) || Store.Copy("USERSESSION", Store.And(Store.Eq("SessionGuid", id), Store.Eq("UserID", userId))).Rows.Count == 0)
                return null;
            return Guid.NewGuid().ToString("N");
        }
        public void AuditLogin(System.Guid practiceGuid) => throw Uncalled();

        public void AuditLockUser(long userId, long customerId, string ipAddress, string action, string modifiedBy)
        {
            AuditLockUser(Convert.ToString(Store.Value("USERS", (int)userId, "UserName")), action, modifiedBy);
        }

        /// <summary>
        /// Records that the user was locked (LoginController calls it before any session exists).
        /// </summary>
        public void AuditLockUser(string username, string action, string modifiedBy)
        {
            var data = Store.Blank("USERLOCKAUDIT");
            data.Tables[0].Rows.Add(null, username, action, modifiedBy, DateTime.Now);
            Store.Save(data);
        }

        /// <summary>
        /// Whether the signed-in user may use the feature in the practice (USERFEATUREACCESS).
        /// </summary>
        public bool GetUserControllableFeatureAccessFlag(int practiceID, string featureName)
        {
            int userId = Session().UserId;
            return Store.Copy("USERFEATUREACCESS", Store.And(Store.Eq("UserID", userId), Store.Eq("PracticeID", practiceID), Store.Eq("FeatureName", featureName ?? ""))).Rows.Count > 0;
        }
        
        /// <summary>
        /// Whether the user, of that customer, may change the practices' eligibility settings.
        /// </summary>
        public bool HasUserAccessForPracticeEligibilitySettings(int customerID, int userID)
        {
            Session();
            return Store.Copy("USERCUSTOMER", Store.And(Store.Eq("UserID", userID), Store.Eq("CustomerID", customerID))).Rows.Count > 0;
        }

        /// <summary>
        /// The analytics product is a purchase no customer has made here: never authorized.
        /// </summary>
        public bool NorvavoAnalyticsUserAuthorization()
        {
            Session();
            return false;
        }
        public System.Guid CreateAuthorizationToken(string SessionToken) => throw Uncalled();
        /// <summary>
        /// No user has a multifactor method set up (sign-in never asks for one), so a request
        /// names an invalid method.
        /// </summary>
        public string RequestMultifactorChallenge(string method, string methodValue) => "{\"Status\":\"MFA_METHOD_INVALID\",\"TriesLeft\":0}";

        /// <summary>
        /// No code has been sent, so any answer needs a new code.
        /// </summary>
        public string RespondToMultifactorChallenge(string code) => "{\"Status\":\"MFA_GET_NEW_CODE\",\"TriesLeft\":3}";
    }
}
