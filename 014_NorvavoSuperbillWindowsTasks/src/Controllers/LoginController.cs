/*
 * Runs the sign-in sequence of a Windows Forms client. A splash control collects the username and
 * password. Login hashes the password and calls the authentication broker, then turns the server's
 * violation codes into message boxes and a LoginReport. That report picks the next step: a
 * customer selection control, a multifactor method choice, a code entry control, or success. Each
 * step raises an event so the host can show the control exposed by the matching property, and that
 * control's Continue or Submit handler calls back into Login or the broker. State passes between
 * steps through fields (the cached customer list, multifactor options and chosen method, and the
 * password kept in the splash control) and through SystemSettingsController, which ServerLogin
 * fills before any permission check. On success the username is saved to an XML file that the next
 * constructor reads back, and static helpers fetch and refresh OAuth tokens over XML posts.
 */
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Forms.Administration;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.UI.Controllers;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	#region " Login Controller Class "
	/// <summary>
	/// One instance covers one sign-in sequence. Its fields carry state from the first Login call
	/// through customer selection and the multifactor steps, so the controls it creates must report
	/// back to this same instance through the handlers it wires to them.
	/// </summary>
	public class LoginController
	{
		#region " Constants"
		/// <summary>
		/// NoAuth is the error code from the server when the username or password is incorrect
		/// </summary>
		private const string AuthNoAuth = "NoAuth";
		/// <summary>
		/// LockedOut is the error code from the server when a user account is locked out
		/// </summary>
		private const string AuthLockedOut = "LockedOut";
		/// <summary>
		/// LockedOut is the error code from the server when a user account has just been locked out
		/// </summary>
		private const string AuthLockedOutNow = "LockedOutNow";
		/// <summary>
		/// NoAuth is the error code from the server when the user password is expired
		/// </summary>
		private const string AuthPasswordExpired = "PasswordExpired";
		/// <summary>
		/// PasswordMatch is the error code from the server password reset when the new password is too similar to the old password
		/// </summary>
		private const string AuthPasswordMatch = "PasswordMatch";
		/// <summary>
		/// BadPassword is the error code from the server password reset when the new password is too similar to a recently used password
		/// </summary>
		private const string AuthBadPassword = "BadPassword";
		/// <summary>
		/// MfaLocked is the error code from the server when the user is locked for MFA incorrect answers.
		/// </summary>
		private const string AuthMfaLocked = "MfaLocked";
		/// <summary>
		///  AuthCustomerSelectionInvalid is the error code from the server when the user tries to access an invalid customer
		/// </summary>
		private const string AuthCustomerSelectionInvalid = "CustomerSelectionInvalid";
		/// <summary>
		///  AuthCancelledCustomer is the error code from the server when the user tries to access an cancelled customer
		/// </summary>
		private const string AuthCancelledCustomer = "CustomerCancelled";
		/// <summary>
		/// AuthLockedCustomer is the error code from the server when the user try to access a locked customer
		/// </summary>
		private const string AuthLockedCustomer = "CustomerLocked";

		/// <summary>
		///  LockoutMessage is displayed to the user when their account is locked
		/// </summary>
		private const string LockoutMessage = "Your account is locked. Contact your admin";
		/// <summary>
		///  LockoutPasswordMessage is displayed to the user when their account has just been locked out
		/// </summary>
		private const string LockoutPasswordMessage = "You've exceeded password attempts. Click 'Forgot your password?' below";
		/// <summary>
		///  LockoutSecretAnswerMessage is displayed to the user when their account has just been locked out when trying to guess their secret answer to reset password
		/// </summary>
		private const string LockoutSecretAnswerMessage = "Sorry, your account has been locked because you have exceeded the number of attempts to guess your secret answer.\nPlease contact technical support";
		/// <summary>
		/// BadPasswordMessage is displayed to the user when their password cannot be changed
		/// </summary>
		private const string BadPasswordMessage = "Sorry, there was a problem with your password. Please try again or contact technical support";
		/// <summary>
		/// ContactMessageNoOptions is displayed to the user when they cannot be help with their password issues
		/// </summary>
		private const string ContactMessageNoOptions = ".";
		/// <summary>
		/// ContactMessagePhoneOnly is displayed to the user when they cannot be help with their password issues - just phone
		/// </summary>
		private const string ContactMessagePhoneOnly = " by phone at ({0}) {1}-{2}.";
		/// <summary>
		/// ContactMessageEmailOnly is displayed to the user when they cannot be help with their password issues - just email
		/// </summary>
		private const string ContactMessageEmailOnly = " by email at {0}.";
		/// <summary>
		/// ContactMessagePhoneEmail is displayed to the user when they cannot be help with their password issues
		/// </summary>
		private const string ContactMessagePhoneEmail = " by phone at ({0}) {1}-{2} or email at {3}.";
		/// <summary>
		/// NoAuthResetPasswordMessage is displayed to the user when password reset gives an authorization error
		/// </summary>
		private const string NoAuthResetPasswordMessage = "Sorry, your old password is incorrect. Please re-enter your old password to continue.";
		/// <summary>
		/// NoAuthPasswordMessage is displayed to the user when authorization fails due to invalid username or password
		/// </summary>
		private const string NoAuthPasswordMessage = "Sorry, the username or password is incorrect. Please try again.";
		/// <summary>
		/// NoAuthApplicationMessage is displayed to the user when authorization fails due to not having the application run permission
		/// </summary>
		private const string NoAuthApplicationMessage = "Sorry, you have not been granted access to this application. Please contact technical support.";
		/// <summary>
		/// NoAuthCustomerMessage is displayed to the user when authorization fails due to not having permission to select from the customers the user selected
		/// </summary>
		private const string NoAuthCustomerMessage = "Sorry, your account does not have access to this application. Please try again.";
		/// <summary>
		/// NoAuthCancelledCustomerMessage is displayed to the user when authorization fails the customer associated with username is cancelled
		/// </summary>
		private const string NoAuthCancelledCustomerMessage = "Sorry, but this Norvavo account has been cancelled and is no longer accessible. \nIf you have any questions about this cancelled account, please contact Norvavo at support@vendor.example.  \nIf you would like to create a new Norvavo account, please visit http://www.vendor.example/.";
		/// <summary>
		///  NoAuthLockedCustomerMessage is displayed to the user when authorization fails the customer associated with username is locked
		/// </summary>
		private readonly string NoAuthLockedCustomerMessage = AppearanceManager.RebrandString("Sorry, your account has been locked for billing purposes. \nLog into the Velvato web platform to update the payment method information for this account.");
		/// <summary>
		///  NoAuthLockedCustomerMessage is displayed to the admins when authorization fails the customer associated with username is locked
		/// </summary>
		private readonly string NoAuthLockedCustomerMessageAdmin = AppearanceManager.RebrandString("Sorry, your account has been locked for billing purposes. \nThe account will be unlocked once the payment method information is successfully updated, you can log in again to use the application upon the update.");
		/// <summary>
		/// NoOldPasswordMessage is displayed to the user when they do not type in an old password while changing their password
		/// </summary>
		private const string NoOldPasswordMessage = "Sorry, you did not enter your old password. Please enter your old password to continue.";
		/// <summary>
		/// Message displayed when new password and confirm password do not match
		/// </summary>
		private const string NewPasswordsDontMatchMessage = "Sorry, the new password doesn't match the confirm password.\nPlease enter your new password in the New Password area and re-enter your new password in the Confirm area to continue.";
		/// <summary>
		/// NoAuthMfaLocked is displayed to the user when they stop using Two-Factor Authentication because they exceeded the number of tries given.
		/// </summary>
		private const string NoAuthMfaLocked = "Account locked. Please use Need Help link for assistance.";
		/// <summary>
		///  PasswordSuccessfullyChangedMessage is displayed to the user when their password is changed
		/// </summary>
		private const string PasswordSuccessfullyChangedMessage = "Your password was successfully changed.";
		/// <summary>
		///  PasswordExpiredMessage is displayed to the user when their password has expired
		/// </summary>
		private const string PasswordExpiredMessage = "Your password has expired. Please continue to the next screen to select a new password.";
		/// <summary>
		/// The name of the file in which to save the default username, within the Norvavo Login directory of the user's application data settings folder.
		/// </summary>
		private const string DefaultLoginCacheFilename = "DefaultUsername.xml";
		/// <summary>
		/// The url where the user can change payment method
		/// </summary>
		private const string ChangePaymentInfoUrl = "https://help.vendor.example/myaccount/changepaymentinfo";
		/// <summary>
		/// The url that has the forgot password form in the help site
		/// </summary>
		private const string HELP_NORVAVO_LOGIN_FORGOTPASSWORD = "/login/forgotpassword";
		/// <summary>
		/// the url where the user can look at the terms and conditions of use for pm.
		/// </summary>
		private const string NORVAVO_TERMS_AND_CONDITIONS = "http://www.vendor.example/customer-agreement";
		#endregion
		#region " Login Reason "
		/// <summary>
		/// Defines possible reasons for logging in
		/// </summary>
		public enum LoginReason
		{
			/// <summary>
			/// The application is starting; the user must be authenticated to proceed
			/// </summary>
			Login
		  , /// <summary>
			/// The user's account has been locked due to inactivity or too many failed log in attempts
			/// </summary>
			Unlock
		}
		#endregion
		#region " Login Reports "

		/// <summary>
		/// Defines possible outcomes of a login attempt
		/// </summary>
		public enum LoginReport
		{
			/// <summary>
			/// An error occured on the remote system, and authentication could not be completed.
			/// </summary>
			NotAuthenticated,
			/// <summary>
			/// Occurs when the user authenticates successfully, but has access to more than one customer account.
			/// </summary>
			AuthenticatedNeedCustomer,
			/// <summary>
			/// Occurs when the user authenticates successfully, but has to answear security question.
			/// </summary>
			AuthenticatedNeedSecurityQuestion,
			/// <summary>
			/// Occurs when the user authenticates successfully and already has a customer account selected
			/// </summary>
			AuthenticatedHaveCustomer,
            /// <summary>
            /// Occurs when the user needs to select how it wants the authentication code.
            /// </summary>
            ChooseMfaOption,
            /// <summary>
            /// Occurs when the user needs authentication code.
            /// </summary>
            MfaChallenge
		}
		#endregion
		#region " Events "
		/// <summary>
		/// Defines an event that occurs when the user's login has been successfully authenticated
		/// </summary>
		public event EventHandler LoginSuccessful;
		/// <summary>
		/// Defines an event that occurs when the user cancels the login
		/// </summary>
		public event EventHandler LoginCancelled;
		/// <summary>
		/// Defines an event that occurs when the user has authenticated, and needs to choose a customer account to select
		/// </summary>
		public event EventHandler LoginNeedCustomer;
		/// <summary>
		/// Defines an event that occurs when the user has authenticated, but it must fill the Multifactor Authentication form to continue
		/// </summary>
		public event EventHandler LoginNeedMultifactorAuthentication;
        /// <summary>
		/// Defines an event that occurs when the user has authenticated, but it must choose the multifactor authentication method to continue
		/// </summary>
		public event EventHandler LoginNeedMultifactorAuthenticationChoice;
        /// <summary>
		/// Defines an event that occurs when the user has authenticated, but it needs to fill a Security Question before continuing
		/// </summary>
		public event EventHandler LoginNeedSecurity;
		#endregion
		#region " Accessors "
		/// <summary>
		/// Gets a value that indicates whether the user has selected a customer account
		/// </summary>
		public bool CustomerSelected
		{
			// Set to true by every handler that gets AuthenticatedHaveCustomer, ChooseMfaOption or
			// MfaChallenge back from Login. Nothing in this class sets it back to false, so it
			// stays true after a later cancel.
			get
			{
				return _customerSelected;
			}
		}
		/// <summary>
		/// Gets a value that indicates whether the customer account has been preselected
		/// </summary>
		public bool CustomerPreselected
		{
			// Only ForceCustomerSelection sets this, and only when its forced login returns
			// AuthenticatedHaveCustomer. Logins through the selection control leave it false.
			get
			{
				return _customerPreselected;
			}
		}
		/// <summary>
		/// Gets or sets the reason for performing a login
		/// </summary>
		public LoginReason Reason
		{
			get { return _loginReason; }
			// Setting the reason relabels the sign-in button and enables or disables the username
			// box at once through UpdateControlState. This works at any time because the
			// constructor has already created the login control.
			set
			{
				_loginReason = value;
				UpdateControlState();
			}
		}
		/// <summary>
		/// Gets a value that indicates whether the user has been authenticated
		/// </summary>
		public bool Authenticated
		{
			// Every Login call clears this first, and only SuccessfulAuthentication sets it to
			// true. It is therefore already true while a multifactor choice or code is still
			// pending, before LoginSuccessful is raised.
			get { return _authenticated; }
		}
		/// <summary>
		/// Gets a value that indicates whether the login was cancelled
		/// </summary>
		public bool Cancelled
		{
			// Event_Cancel sets this to true, and any report that moves the login forward sets it
			// to false. A failed login in non-blocking mode raises LoginCancelled without touching
			// this flag, so handlers cannot tell a user cancel from a failure by this value alone.
			get { return _cancelled; }
		}
		/// <summary>
		/// Gets or sets the username for the login
		/// </summary>
		public string Username
		{
			// The getter and setter touch different state. The setter writes into the login
			// control's username box, while the getter returns _username, which only
			// HandlePasswordChange and SuccessfulAuthentication assign. A value set here is not
			// read back until one of those runs.
			get { return _username; }
			set { _control.Username = value; }
		}
		/// <summary>
		/// Gets or sets whether the user is prevented from cancelling the login
		/// </summary>
		public bool Blocking
		{
			// When true, a NotAuthenticated result from the sign-in button resets the login
			// control so the user can try again. When false, the same result raises LoginCancelled
			// instead.
			get { return _blocking; }
			set { _blocking = value; }
		}
		/// <summary>
		/// Gets or sets the security permission that the application requires
		/// </summary>
		public SecurityPermission ApplicationPermission
		{
			// SecurityPermission.None skips the application check. Any other value must be among
			// the permissions loaded from the server, or Login shows NoAuthApplicationMessage and
			// returns NotAuthenticated.
			get { return _applicationPermission; }
			set { _applicationPermission = value; }
		}
		/// <summary>
		/// Gets a user control with which the user can interact to log onto the application
		/// </summary>
		public UserControl Control
		{
			// The constructor creates this control once, and it is never disposed or replaced
			// here. Both Login overloads read the username and password from it.
			get { return _control; }
		}
		/// <summary>
		/// Gets a user control with which the user can interact to select a customer account
		/// </summary>
		public UserControl CustomerControl
		{
			// Null until a login reports AuthenticatedNeedCustomer. It is disposed and set to null
			// again once its Continue handler finishes, whatever the outcome, or when it raises
			// Cancel.
			get { return _customerControl; }
		}
		/// <summary>
		/// Gets a user control with which the user can interact to select a method of receiving authentication code
		/// </summary>
		public UserControl MfaChoiceControl
		{
			get
			{
				// SetupMfaOption builds this control when the server offers more than one
				// multifactor method. MfaChoiceControl_Continue disposes it and sets it to null
				// after the user picks one.
				return _mfaChoiceControl;
			}
		}
		/// <summary>
		/// Gets a user control with which the user can interact to enter the received authentication code
		/// </summary>
		public UserControl MfaControl
		{
			// SetupMfa builds this control, and a code request has already been sent by the time
			// the host can show it. It is disposed on MFA_SUCCESS or when it raises Cancel.
			get { return _mfaControl; }
		}
		#endregion
		#region " Private Variables "
		/// <summary>
		/// User control with which the user may interact to log their account
		/// </summary>
		private LoginSplashControl _control;
		/// <summary>
		/// User control with which the user selects a customer account
		/// </summary>
		private CustomerSelectionSplashControl _customerControl;
		/// <summary>
		/// User control with which the user can sign in with their code from the MFA Method chosen using a CustomerId
		/// </summary>
		private MultifactorAuthenticationSplashControl _mfaControl;
		/// <summary>
		/// User control to help users to access locked accounts
		/// </summary>
		private MultifactorAuthenticationAlert _mfaAlert;
		/// <summary>
		/// User control with which the user can choose a multifactor authentication method.
		/// </summary>
		private MultifactorAuthenticationChoiceSplashControl _mfaChoiceControl;
		/// <summary>
		/// Whether the user has cancelled the login
		/// </summary>
		private bool _cancelled = false;
		/// <summary>
		/// Whether the user has been authenticated
		/// </summary>
		private bool _authenticated = false;
		/// <summary>
		/// Gets or sets a value indicating the username to use when authenticating
		/// </summary>
		private string _username = "";
		/// <summary>
		/// Gets /sets the attempts left to sign in with the multifactor authentication
		/// </summary>
		private int _triesLeft;
		/// <summary>
		/// Gets/sets the list of multifactor authentication options
		/// </summary>
		private MultifactorMethod[] _mfaOptions = new MultifactorMethod[0];
		/// <summary>
		/// Gets/sets the value to use for the multifactor authentication option, email or mobile code
		/// </summary>
		private MultifactorMethod _selectedMfaOption;
		/// <summary>
		/// The security permission that the application requires
		/// </summary>
		private SecurityPermission _applicationPermission;
		/// <summary>
		/// Reason why the user must log in
		/// </summary>
		private LoginReason _loginReason;
		/// <summary>
		/// For caching the DataView containing the user's list of accessible customers
		/// </summary>
		DataView _customerList;

		/// <summary>
		/// Whether the user has selected a customer account
		/// </summary>
		private bool _customerSelected;

		/// <summary>
		/// Whether the customer account was preselected
		/// </summary>
		private bool _customerPreselected;

		/// <summary>
		/// Gets or sets the url to redirect user to access the knowledgebase article about the specific subject.
		/// </summary>
		private string helpLink;
		/// <summary>
		/// Whether the user can cancel the login
		/// </summary>
		private bool _blocking = false;

		/// <summary>
		/// Receives the broadcasts sent to the logged in client
		/// </summary>
		private static BroadcastController Instance = new BroadcastController();

        #endregion
        #region " Constructors "

        /// <summary>
        /// Class constructor
        /// </summary>
        public LoginController()
        {
            // All setup happens in InitializeForm, so a new controller always starts with a fresh
            // login control, the remembered username, a resolved help link and wired button
            // events.
            this.InitializeForm();
        }

        private void InitializeForm()
        {
            // Initialize the form
            _control = new LoginSplashControl();
            // Load the default login settings
            XmlDocument defaultLoginSettings = LoadDefaultLoginSettings();
            // LoadDefaultLoginSettings returns null when reading the file throws an IOException,
            // as it does when the file or its folder does not exist yet. In that case the username
            // box keeps its default.
            if (defaultLoginSettings != null)
            {
                // The expected shape is a settings root holding a username element, which is
                // exactly what CreateDefaultLoginSettings writes. A file without that element
                // leaves the username box as it is.
                XmlElement usernameElement = defaultLoginSettings.SelectSingleNode("/settings/username") as XmlElement;
                if (usernameElement != null)
                {
                    _control.Username = usernameElement.InnerText;
                }
            }
            // The help link must be resolved before any multifactor control or alert is created,
            // because each of them copies helpLink when it is built rather than reading it later.
            this.SetHelpUrl();
            this.BindEvents();
        }
        #endregion
        #region " Login Settings Functions "
        /// <summary>
        /// Gets the fully qualified path to the default login settings file
        /// </summary>
        private string DefaultLoginSettingsPath
        {
            get
            {
                // The path is rebuilt on every access from the current user's roaming application
                // data folder, a fixed Login subfolder and DefaultLoginCacheFilename. The load and
                // save sides therefore always agree on one file per Windows user.
                string applicationDataRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string loginSettingsRoot = Path.Combine(applicationDataRoot, @"Norvavo\Login");
                return Path.Combine(loginSettingsRoot, LoginController.DefaultLoginCacheFilename);
            }
        }
        /// <summary>
        /// Loads the default login settings
        /// </summary>
        /// <returns>The default login settings</returns>
        private XmlDocument LoadDefaultLoginSettings()
        {
            // Only IOException is caught here. Other failures while loading, such as an
            // XmlException from a file that is not well-formed XML, are not caught in this method
            // and propagate out of the constructor.
            try
            {
                XmlDocument settings = new XmlDocument();
                settings.Load(this.DefaultLoginSettingsPath);
                return settings;
            }
            catch (IOException)
            {
                return null;
            }
        }
        /// <summary>
        /// Creates a new default login settings document
        /// </summary>
        /// <param name="username">The username</param>
        /// <returns>Default login settings</returns>
        private XmlDocument CreateDefaultLoginSettings(string username)
        {
            // The document is built only in memory. Setting InnerText escapes markup characters,
            // so a username containing a character such as an ampersand is written correctly and
            // reads back unchanged.
            XmlDocument settings = new XmlDocument();
            XmlElement root = settings.CreateElement("settings");
            settings.AppendChild(root);

            XmlElement usernameElement = settings.CreateElement("username");
            usernameElement.InnerText = username;
            root.AppendChild(usernameElement);

            return settings;
        }
        /// <summary>
        /// Saves the default login settings
        /// </summary>
        /// <param name="settings">Login settings</param>
        private void SaveDefaultLoginSettings(XmlDocument settings)
        {
            // Saving is best-effort. An IOException is swallowed, so a folder that cannot be
            // written never stops a successful login; the username simply is not remembered.
            try
            {
                string settingsFolder = Path.GetDirectoryName(this.DefaultLoginSettingsPath);
                // XmlDocument.Save does not create missing folders, so the folder is created
                // first. Directory.CreateDirectory creates every missing level of the path in one
                // call.
                if (!Directory.Exists(settingsFolder))
                {
                    Directory.CreateDirectory(settingsFolder);
                }
                // Each save overwrites the whole file, so only the most recently signed-in
                // username is kept.
                settings.Save(this.DefaultLoginSettingsPath);
            }
            catch (IOException)
            {
            }
        }

        #endregion

        /// <summary>
        /// Determines whether the user must change their password as a result of logging into their account
        /// </summary>
        /// <param name="username">The username to change</param>
        /// <returns>A LoginReport value indicating the result of the attempted login</returns>
        public LoginReport HandlePasswordChange(string username)
        {
            // Convenience overload that opens the password change dialog without requiring a
            // secret answer. It returns the same LoginReport as the full overload.
            return this.HandlePasswordChange(username, false);
        }
        /// <summary>
        /// Determines whether the user must change their password as a result of logging into their account
        /// </summary>
        /// <param name="username">The username to change</param>
        /// <param name="isSecretAnswerRequired">The password requrment for the secret answer</param>
        /// <returns>A LoginReport value indicating the result of the attempted login</returns>
        public LoginReport HandlePasswordChange(string username, bool isSecretAnswerRequired)
        {
            // The username is stored before the dialog opens because
            // ChangePasswordForm_ValidatePassword reads _username when it calls SetPassword during
            // validation.
            _username = username;

            using (ChangePasswordForm passwordChangeForm = new ChangePasswordForm())
            {
                // With the old password field enabled, the validation handler refuses an empty old
                // password before anything else is checked.
                passwordChangeForm.OldPasswordEnabled = true;
                passwordChangeForm.IsSecretAnswerRequired = isSecretAnswerRequired;
                passwordChangeForm.Policy = SystemSettingsController.PasswordPolicy;
                // The validation handler performs the server-side password change and sets Cancel
                // on any failure. The form is disposed by the using block, so this subscription
                // ends with the dialog.
                passwordChangeForm.ValidatePassword += new CancelEventHandler(this.ChangePasswordForm_ValidatePassword);

                DialogResult result = passwordChangeForm.ShowDialog();
                // Any dialog result other than OK is reported as NotAuthenticated, and no further
                // login is attempted.
                if (result != DialogResult.OK)
                {
                    return LoginReport.NotAuthenticated;
                }
                MessageBox.Show(LoginController.PasswordSuccessfullyChangedMessage, "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The user is signed in again with the new password, so the caller gets the normal
                // report, including customer selection or multifactor steps. If the server reports
                // PasswordExpired again, Login calls HandlePasswordChange once more and opens
                // another dialog.
                return this.Login(_username, passwordChangeForm.NewPassword);
            }
        }

        /// <summary>
        /// Clears the reference to the customer control
        /// </summary>
        private void ClearCustomerControl()
        {
            // Disposing and then setting the field to null makes repeated calls harmless. It also
            // lets LoadUserInfo and the CustomerControl property see that no selection is on
            // screen.
            if (_customerControl != null)
            {
                _customerControl.Dispose();
                _customerControl = null;
            }
        }

        /// <summary>
        /// Clears the reference to the mfa control
        /// </summary>
        private void ClearMfaControl()
        {
            // Same dispose-then-null pattern as ClearCustomerControl, so the MfaControl property
            // returns null afterwards and a second call does nothing.
            if (_mfaControl != null)
            {
                _mfaControl.Dispose();
                _mfaControl = null;
            }
        }

        /// <summary>
        /// Updates the display of the login window to reflext the current value of the Reason property
        /// </summary>
        private void UpdateControlState()
        {
            // Only the two LoginReason values are handled. Unlock disables the username box so the
            // user can only re-enter the password for the account already shown.
            switch (_loginReason)
            {
                case LoginReason.Login:
                    _control.OKText = "Sign In";
                    _control.UsernameEnabled = true;
                    break;
                case LoginReason.Unlock:
                    _control.OKText = "Unlock";
                    _control.UsernameEnabled = false;
                    break;

            }
        }

        /// <summary>
        /// Binds event handlers to the login control
        /// </summary>
        private void BindEvents()
        {

            // Bind event handlers for the main control
            _control.Cancel += new EventHandler(this.Event_Cancel);
            // Only the main control is wired here. The customer, choice and code controls get
            // their handlers when they are created, and each of them also routes Cancel to
            // Event_Cancel.
            _control.Login += new EventHandler(this.Event_Login);
            _control.ForgotPassword += new EventHandler(this.Event_ForgotPassword);
            _control.TermsAndConditions += new EventHandler(this.Event_TermsAndConditions);
        }

        private void Event_ForgotPassword(object sender, EventArgs e)
        {
            // The help site address comes from the public directory under the Website.Help service
            // name; the boolean result of the lookup is not checked. The forgot-password path and
            // a query carrying the typed username and a fixed source value are appended to it.
            var repo = new PublicDirectoryServiceRepository();
            string link;
            repo.TryGetServiceAddressByName("Website.Help", out link);
            var url = link + HELP_NORVAVO_LOGIN_FORGOTPASSWORD;
            var parameters = string.Format("?email={0}&source={1}", _control.Username, "pm");
            // Passing a URL to Process.Start opens it with the system's default handler, normally
            // the browser, without waiting for it.
            Process.Start(url + parameters);
        }

        private void Event_TermsAndConditions(object sender, EventArgs e)
        {
            Process.Start(NORVAVO_TERMS_AND_CONDITIONS);
        }

        /// <summary>
        /// Cancels the login process
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Event_Cancel(object sender, EventArgs e)
        {
            // One handler serves every control. LoginCancelled is raised before the sender is
            // disposed, so subscribers can still use the control during the event. Only the
            // customer and code controls are disposed here; the main control and the choice
            // control stay.
            _cancelled = true;
            this.OnLoginCancelled();
            if (sender == _customerControl)
            {
                this.ClearCustomerControl();
            }
            if (sender == _mfaControl)
            {
                this.ClearMfaControl();
            }
        }

        /// <summary>
        /// Logs into the application
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Event_Login(object sender, EventArgs e)
        {
            // Login can open further modal dialogs, such as the password change form or lockout
            // messages, before it returns. This handler therefore runs the whole first round of
            // sign-in synchronously on the UI thread.
            LoginReport result = Login(_control.Username, _control.Password);

            switch (result)
            {
                // Reaching this report means the server returned no customer list, so the customer
                // is already fixed and the login is complete.
                case LoginReport.AuthenticatedHaveCustomer:
                    _cancelled = false;
                    _customerSelected = true;

                    OnLoginSuccessful();
                    break;
                case LoginReport.AuthenticatedNeedCustomer:
                    _cancelled = false;
                    // A new selection control is filled from _customerList, which the two-argument
                    // Login cached from the USERCUSTOMERS table. Each row supplies an int
                    // CustomerID and a CompanyName shown as text.
                    _customerControl = new CustomerSelectionSplashControl();
                    foreach (DataRowView customer in _customerList)
                    {
                        _customerControl.AddCustomer((int)customer["CustomerID"], customer["CompanyName"].ToString());
                    }

                    // Continue leads to Event_CustomerControl_Continue, which logs in again with
                    // the chosen customer ID. Cancel goes to the shared Event_Cancel, which
                    // disposes this control.
                    _customerControl.Continue += new EventHandler(this.Event_CustomerControl_Continue);
                    _customerControl.Cancel += new EventHandler(this.Event_Cancel);
                    OnLoginNeedCustomer();
                    break;
                // More than one multifactor method is available, so the choice control is built
                // before the event, letting handlers show MfaChoiceControl at once.
                case LoginReport.ChooseMfaOption:
                    _cancelled = false;
                    _customerSelected = true;
                    this.SetupMfaOption();
                    this.OnChoosingMfaOption();
                    break;

                // A single method was preselected, so SetupMfa builds the code control and asks
                // the broker to send a code before the host is told to show it.
                case LoginReport.MfaChallenge:
                    _cancelled = false;
                    _customerSelected = true;
                    this.SetupMfa();
                    this.OnLoginMfaChallenge();
                    break;
                case LoginReport.NotAuthenticated:
                default:
                    // if this is running in blocking mode, reset the login form
                    // so the user can try logging in again
                    if (Blocking)
                    {
                        _control.Reset();
                    }
                    else
                    {
                        this.OnLoginCancelled();
                    }
                    break;
            }
        }

        /// <summary>
        /// This method Events when authentication broker need to define what mfa method the user wants to use.
        /// </summary>
        private void OnChoosingMfaOption()
        {
            // Raised only after SetupMfaOption, so handlers can rely on MfaChoiceControl being
            // non-null.
            if (LoginNeedMultifactorAuthenticationChoice != null)
            {
                LoginNeedMultifactorAuthenticationChoice(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This method Events when authentication successful and user can select the MFA Method.
        /// </summary>
        private void SetupMfaOption()
        {
            // A new choice control is built on each call and takes a copy of the help link and of
            // the options array that SuccessfulAuthentication stored.
            _mfaChoiceControl = new MultifactorAuthenticationChoiceSplashControl();
            _mfaChoiceControl.Continue += new EventHandler(this.MfaChoiceControl_Continue);
            _mfaChoiceControl.HelpLink = this.helpLink;
            _mfaChoiceControl.Cancel += new EventHandler(this.Event_Cancel);
            _mfaChoiceControl.AddMultifactorOptions(_mfaOptions);

        }

        /// <summary>
        /// This method Events when authentication successful and user needs MFA to continue, thus asking for the method to use.
        /// </summary>
        private void SetupMfa()
        {
            // This requires _selectedMfaOption to be set. SuccessfulAuthentication sets it when
            // exactly one method is offered, and MfaChoiceControl_Continue sets it after the user
            // picks one. Its ScreenedValue is what the control displays.
            _mfaControl = new MultifactorAuthenticationSplashControl();
            _mfaControl.Submit += new EventHandler(this.MfaControl_Submit);
            _mfaControl.HelpLink = this.helpLink;
            _mfaControl.methodName = _selectedMfaOption.ScreenedValue;
            _mfaControl.NewCodeRequested += new EventHandler(this.MfaControl_NewCodeRequest);
            _mfaControl.Cancel += new EventHandler(this.Event_Cancel);
            // The code is requested as soon as the control exists, so by the time the host shows
            // it, the broker has already been asked to send a code to the chosen method.
            this.RequestMfaChallenge(_mfaControl);
        }

        /// <summary>
        /// Occurs when the MFA Splash Control is submited.
        /// It makes a request to authentication broker to see if user can enter in the application.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void MfaControl_Submit(object sender, EventArgs e)
        {
            // The type guard ignores events from any other sender. Only the code control can
            // submit a code.
            if (!(sender is MultifactorAuthenticationSplashControl))
                return;
            var mfaControl = sender as MultifactorAuthenticationSplashControl;

            var authenticationBroker = BrokerFactory.GetAuthenticationBroker();
            // The broker answers with a JSON string, which is deserialised into a
            // MultifactorChallengeResponse that carries a status and the remaining number of
            // tries.
            var response = JsonConvert.DeserializeObject<MultifactorChallengeResponse>(authenticationBroker.RespondToMultifactorChallenge(mfaControl.Code));
            _triesLeft = response.TriesLeft;

            // A count of zero forces the retry-exceeded branch whatever the server's status is.
            // For example, a wrong code with TriesLeft 0 shows the locked help alert and disables
            // the control instead of "Invalid Code. 0 tries left."
            if (_triesLeft == 0)
            {
                response.Status = "MFA_RETRY_EXCEEDED";
            }
            this.SetMfaStatusAlert(response.Status, mfaControl);
        }

        /// <summary>
        /// This method analyse the status sent by the authentication broker and alert the user to continue.
        /// </summary>
        /// <param name="status">The status sent by the authentication broker.</param>
        /// <param name="mfaControl">The target control, usually the UI containing the information sent to the broker.</param>
        private void SetMfaStatusAlert(string status, MultifactorAuthenticationSplashControl mfaControl)
        {
            // Both the submit and the new-code paths use this mapping. Final states lock the
            // control's submit and resend actions, while try-again and expired-code states leave
            // it usable. MFA_SENT and MFA_FIX_USER_PREFERENCE show nothing.
            switch (status)
            {
                case "MFA_SUCCESS":
                    // Success is raised before the control is disposed, so LoginSuccessful
                    // handlers still see MfaControl. OnLoginSuccessful also runs the past-due
                    // check and saves the username first.
                    this.OnLoginSuccessful();
                    this.ClearMfaControl();
                    break;
                case "MFA_RETRY_EXCEEDED":
                    this.ShowTwoFactorAuthenticationHelp(LoginController.NoAuthMfaLocked);
                    mfaControl.LockSubmitAndRequest();
                    break;
                case "MFA_TRY_AGAIN":
                    // The count comes from the field set in MfaControl_Submit. With TriesLeft 2
                    // the message reads "Invalid Code. 2 tries left."
                    this.ShowTwoFactorAuthenticationError(string.Format("Invalid Code. {0} tries left.", _triesLeft));
                    break;
                case "MFA_GET_NEW_CODE":
                    this.ShowTwoFactorAuthenticationError("Code Expired. Please Resend Code.");
                    break;
                case "MFA_METHOD_INVALID":
                    this.ShowTwoFactorAuthenticationError("The multifactor authentication method selected does not work, please restart the application and choose a different one.");
                    mfaControl.LockSubmitAndRequest();
                    break;
                case "MFA_SYSTEM_ERROR":
                    this.ShowTwoFactorAuthenticationError("Multifactor Authentication service is temporarily unavailable, please try again later. If issues persist, contact an administrator.");
                    mfaControl.LockSubmitAndRequest();
                    break;
                case "MFA_SENT":
                case "MFA_FIX_USER_PREFERENCE":
                    break;
                // Any status not listed, including null, which a C# string switch sends to
                // default, shows the raw value and locks the control. A null status prints as an
                // empty string in the message.
                default:
                    this.ShowTwoFactorAuthenticationError(string.Format("Unexpected status {0}. Please report to an administrator.", status));
                    mfaControl.LockSubmitAndRequest();
                    break;
            }
        }

        /// <summary>
        /// This method evaluates the request of a new multifactor authentication code.
        /// It makes a request to the authentication broker to send the code to the user.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void MfaControl_NewCodeRequest(object sender, EventArgs e)
        {
            // Same type guard as MfaControl_Submit, so only the code control can ask for a new
            // code.
            if (!(sender is MultifactorAuthenticationSplashControl))
                return;
            var mfaControl = sender as MultifactorAuthenticationSplashControl;
            this.RequestMfaChallenge(mfaControl);
        }

        /// <summary>
        /// This method evaluates the response of the authentication broker and asks for a new multifactor authentication code if necessary.
        /// </summary>
        /// <param name="multifactorAuthenticationSplashControl">The control requesting the code</param>
        private void RequestMfaChallenge(MultifactorAuthenticationSplashControl multifactorAuthenticationSplashControl)
        {
            // The request sends the chosen method's Method and Value. The reply's status goes
            // through SetMfaStatusAlert, where the usual MFA_SENT leaves the control untouched and
            // any error locks it.
            var mfaMethod = _selectedMfaOption;

            var authenticationBroker = BrokerFactory.GetAuthenticationBroker();
            var response = JsonConvert.DeserializeObject<MultifactorChallengeResponse>(authenticationBroker.RequestMultifactorChallenge(mfaMethod.Method, mfaMethod.Value));

            this.SetMfaStatusAlert(response.Status, _mfaControl);
        }

        /// <summary>
        /// Continues the login process once the customer has been selected
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Event_CustomerControl_Continue(object sender, EventArgs e)
        {
            // This is a second server login with the same credentials plus the chosen customer ID.
            // The three-argument Login treats any further customer list as a failure, so this
            // round cannot ask for a customer again.
            LoginReport result = Login(_control.Username, _control.Password, _customerControl.CurrentCustomerID);
            switch (result)
            {
                case LoginReport.AuthenticatedHaveCustomer:
                    _cancelled = false;
                    _customerSelected = true;

                    OnLoginSuccessful();
                    break;
                case LoginReport.ChooseMfaOption:
                    _cancelled = false;
                    _customerSelected = true;
                    this.SetupMfaOption();
                    this.OnChoosingMfaOption();
                    break;

                case LoginReport.MfaChallenge:
                    _cancelled = false;
                    _customerSelected = true;
                    this.SetupMfa();
                    this.OnLoginMfaChallenge();
                    break;
                case LoginReport.NotAuthenticated:
                default:
                    OnLoginCancelled();
                    break;
            }
            // The selection control is disposed only after Login returns, because LoadUserInfo
            // reads its CurrentCustomerName during that call. It is then cleared on every outcome,
            // including failure.
            this.ClearCustomerControl();
        }

        /// <summary>
        /// This method evaluate the MFA method chosen and pass the information to ask for a token.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The arguments of this event.</param>
        private void MfaChoiceControl_Continue(object sender, EventArgs e)
        {
            // A sender of any other type yields null and the event is ignored. The chosen method
            // must be stored before SetupMfa, which reads it.
            MultifactorAuthenticationChoiceSplashControl mfaChoice = sender as MultifactorAuthenticationChoiceSplashControl;

            if (mfaChoice == null)
                return;
            _selectedMfaOption = mfaChoice.SelectedMethod;
            _cancelled = false;
            this.SetupMfa();
            this.OnLoginMfaChallenge();
            // The choice control is disposed only after the code control exists and its event has
            // been raised, so the host can swap the views before the old control goes away.
            this.ClearMfaChoiceControl();
        }

        /// <summary>
        /// This method clears the MFA Choice Control.
        /// </summary>
        private void ClearMfaChoiceControl()
        {
            if (_mfaChoiceControl != null)
            {
                _mfaChoiceControl.Dispose();
                _mfaChoiceControl = null;
            }
        }

        /// <summary>
        /// This method Events when authentication broker signals to the UI that it needs a multifactor authentication method.
        /// </summary>
        private void OnLoginMfaChallenge()
        {
            // Raised after SetupMfa, so handlers can rely on MfaControl being non-null.
            if (LoginNeedMultifactorAuthentication != null)
                LoginNeedMultifactorAuthentication(this, EventArgs.Empty);
        }
        /// <summary>
        /// Public path that signs in with a known customer ID without showing the selection
        /// control. Only a direct success counts here: ChooseMfaOption and MfaChallenge reports
        /// fall to the default branch and raise LoginCancelled, and a failure never resets the
        /// form, even in blocking mode.
        /// </summary>
        public void ForceCustomerSelection(int customerID)
        {
            LoginReport result = Login(_control.Username, _control.Password, customerID);
            switch (result)
            {
                case LoginReport.AuthenticatedHaveCustomer:
                    _cancelled = false;
                    _customerSelected = true;
                    _customerPreselected = true;
                    OnLoginSuccessful();
                    break;
                case LoginReport.NotAuthenticated:
                default:
                    OnLoginCancelled();
                    break;
            }
        }

        /// <summary>
        /// Internal handler for the LoginSuccessful event
        /// </summary>
        private void OnLoginSuccessful()
        {
            // The past-due check runs first, using the customer ID that LoadUserInfo stored. For
            // billing managers it can show a message and open the payment page before
            // LoginSuccessful is raised.
            this.HandlePastDueWarning(SystemSettingsController.CustomerId);

            // save the default login settings
            XmlDocument defaultLoginSettings = CreateDefaultLoginSettings(_control.Username);
            // The username saved is the one currently in the login control, not _username. It is
            // written on every success, including after the multifactor code is accepted.
            SaveDefaultLoginSettings(defaultLoginSettings);

            // Subscribers run synchronously. A controller with no handlers still saves the
            // username and runs the past-due check.
            if (LoginSuccessful != null)
            {
                LoginSuccessful(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Internal handler for the LoginNeedSecurity event
        /// </summary>
        private void OnLoginNeedSecurity()
        {
            if (LoginNeedSecurity != null)
            {
                LoginNeedSecurity(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Internal handler for the LoginNeedCustomer event
        /// </summary>
        private void OnLoginNeedCustomer()
        {
            if (LoginNeedCustomer != null)
            {
                LoginNeedCustomer(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Internal handler for the LoginCancelled event
        /// </summary>
        private void OnLoginCancelled()
        {
            if (LoginCancelled != null)
            {
                LoginCancelled(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Performs the server login
        /// </summary>
        /// <param name="username">The username to login</param>
        /// <param name="hash">Hash of the password</param>
        /// <param name="password">The password to login or to reset</param>
        /// <returns>A ServiceResponse object containing the status of the authentication and response data</returns>
        private QueryServiceResponse ServerLogin(string username, string hash, string password)
        {
            // Both ServerLogin overloads send this one-entry options list. The response text that
            // SuccessfulAuthentication reads back carries NeedMfa and MfaOptions.
            string[] options = new string[] { "MFA" };

            try
            {
                IAuthenticationBroker oAuthenticationBroker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker();
                QueryServiceResponse result = oAuthenticationBroker.LoginWithClientOptions(username, hash, true, password, options);
                // User info and permissions are stored in SystemSettingsController before this
                // method returns, so Login's later HasPermission checks read this user's data.
                // LoadUserInfo and LoadSecurityPermissions ignore a response without data and keep
                // the earlier values.
                this.LoadUserInfo(result.Data, result.TotalRecords);
                this.LoadSecurityPermissions(result.Data);
                SystemSettingsController.LoadSecuritySettings(username);

                // Instance is static, so every LoginController attaches the same
                // BroadcastController. The attach only happens on this overload's path, after the
                // broker call returns without throwing.
                BrokerFactory.GetBroadcastSenderBroker().AttachClient(Instance);

                return result;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the broker or from loading settings, becomes a
                // response built from the exception message. Login then evaluates it like a server
                // reply instead of reaching its own catch block.
                return new QueryServiceResponse(ex.Message, null);
            }
        }
        /// <summary>
        /// Performs the server login
        /// </summary>
        /// <param name="username">The username to login</param>
        /// <param name="hash">Hash of the password</param>
        /// <param name="customerID">The customer ID of the select customer account</param>
        /// <param name="password">The password to login or to reset</param>
        /// <returns>A ServiceResponse object containing the status of the authentication and response data</returns>
        private QueryServiceResponse ServerLogin(string username, string hash, int customerID, string password)
        {
            string[] options = new string[] { "MFA" };

            // This overload has no try block, so broker or loading exceptions propagate to Login's
            // catch, which reports them through ExceptionHandler and returns NotAuthenticated.
            IAuthenticationBroker oAuthenticationBroker = BrokerFactory.GetAuthenticationBroker();
            QueryServiceResponse result = oAuthenticationBroker.LoginWithClientOptions(username, hash, true, customerID, password, options);
            // The chosen customerID is passed through, so SystemSettingsController.CustomerId
            // becomes the selected customer for the rest of the session.
            this.LoadUserInfo(result.Data, customerID);
            this.LoadSecurityPermissions(result.Data);
            SystemSettingsController.LoadSecuritySettings(username);
            return result;
        }

        /// <summary>
        /// Loads user account information, storing it in the application settings controller
        /// </summary>
        /// <param name="data">The dataset from which to load information</param>
        /// <param name="customerID">The customer ID of the customer currently logged into</param>
        private void LoadUserInfo(DataSet data, int customerID)
        {
            // No data, a missing UserInfo table or an empty one leaves every stored setting
            // unchanged. Only the first row is used, and its UserID column is read with a direct
            // int cast.
            if (data == null)
            {
                return;
            }
            if (!data.Tables.Contains("UserInfo") || data.Tables["UserInfo"].Rows.Count < 1)
            {
                return;
            }
            SystemSettingsController.UserId = (int)data.Tables["UserInfo"].Rows[0]["UserID"];
            SystemSettingsController.CustomerId = customerID;
            // The version recorded is the file version of the entry assembly, meaning the running
            // executable, not the assembly that holds this class.
            SystemSettingsController.PMVersion = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
            SystemSettingsController.UserInfo = data.Tables["UserInfo"];

            // The customer name is only set when the selection control still exists, which is the
            // path through Event_CustomerControl_Continue. Other logins leave CustomerName as it
            // was.
            if (_customerControl != null)
            {
                SystemSettingsController.CustomerName = _customerControl.CurrentCustomerName;
            }
        }

        /// <summary>
        /// Loads security permissions for the user, storing them in the application settings controller
        /// </summary>
        /// <param name="data">Data received from the server</param>
        private void LoadSecurityPermissions(DataSet data)
        {
            // The whole permission list is replaced only when the Permissions table has rows. No
            // tables, a missing table or an empty one keeps the previous list, so permissions from
            // an earlier login stay in place.
            if (data == null || data.Tables.Count < 1)
            {
                return;
            }
            if (!data.Tables.Contains("Permissions") || data.Tables["Permissions"].Rows.Count < 1)
            {
                return;
            }
            ArrayList permissions = new ArrayList();
            foreach (DataRow row in data.Tables["Permissions"].Rows)
            {
                // Each PermissionValue is added as the boxed column value without conversion, in
                // row order. Duplicates are kept.
                permissions.Add(row["PermissionValue"]);
            }
            SystemSettingsController.SecurityPermissions = permissions;
        }

        /// <summary>
        /// Performs the login
        /// </summary>
        /// <param name="username">The username to login</param>
        /// <param name="password">The password to login or to reset</param>
        /// <param name="customerID">The customer ID of the selected customer account</param>
        /// <returns>LoginReport describing the result of login authentication</returns>
        private LoginReport Login(string username, string password, int customerID)
        {
            // Authenticated is cleared before anything else, so every path that returns early or
            // through the catch block leaves it false.
            _authenticated = false;


            try
            {

                // Perform the login
                QueryServiceResponse serverResponse = this.ServerLogin(username, GetSHA1Hash(password), customerID, password);

                // Both checks read data that ServerLogin has just loaded. When the
                // payment-method-login feature flag is on and the user has ManageBilling, a
                // CustomerLocked violation only shows HandleLockedCustomer's messages and the
                // login goes on to the checks below. In the other branch it ends the login like
                // any other violation.
                if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-payment-method-login") && SystemSettingsController.HasPermission(SecurityPermission.ManageBilling))
                {
                    // Evaluate the response
                    if (!serverResponse.Success && serverResponse.SecurityViolation != AuthLockedCustomer)
                    {
                        // Every case shows a message and then falls through to NotAuthenticated,
                        // except PasswordExpired, which returns whatever the password change
                        // dialog's follow-up login reports.
                        switch (serverResponse.SecurityViolation)
                        {
                            case AuthLockedOut:
                                this.ShowLockoutMessage();
                                break;
                            case AuthLockedOutNow:
                                this.ShowLockoutPasswordMessage();
                                // The audit call is made only for LockedOutNow, the attempt that
                                // causes the lock, not for later attempts on an account that is
                                // already locked.
                                this.AuditLockUser(username);
                                break;
                            case AuthNoAuth:
                                this.ShowSignInError(LoginController.NoAuthPasswordMessage);
                                break;
                            case AuthPasswordExpired:
                                MessageBox.Show(LoginController.PasswordExpiredMessage, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return this.HandlePasswordChange(username, false);
                            case AuthCustomerSelectionInvalid:
                                this.ShowSignInError(LoginController.NoAuthCustomerMessage);
                                break;
                            case AuthCancelledCustomer:
                                this.ShowSignInError(LoginController.NoAuthCancelledCustomerMessage);
                                break;
                            case AuthMfaLocked:
                                this.ShowTwoFactorAuthenticationHelp(LoginController.NoAuthMfaLocked);
                                break;
                            default:
                                // Violation codes not listed above are shown to the user as the
                                // raw code text.
                                this.ShowSignInError(serverResponse.SecurityViolation);
                                break;
                        }

                        return LoginReport.NotAuthenticated;
                    }
                    else if (serverResponse.SecurityViolation == AuthLockedCustomer)
                    {
                        // The customer ID checked for past-due status is the one passed in, not
                        // the stored setting.
                        HandleLockedCustomer(customerID);
                    }
                }
                else
                {
                    // Evaluate the response
                    if (!serverResponse.Success)
                    {
                        switch (serverResponse.SecurityViolation)
                        {
                            case AuthLockedOut:
                                this.ShowLockoutMessage();
                                break;
                            case AuthLockedOutNow:
                                this.ShowLockoutPasswordMessage();
                                this.AuditLockUser(username);
                                break;
                            case AuthNoAuth:
                                this.ShowSignInError(LoginController.NoAuthPasswordMessage);
                                break;
                            case AuthPasswordExpired:
                                MessageBox.Show(LoginController.PasswordExpiredMessage, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return this.HandlePasswordChange(username, false);
                            case AuthCustomerSelectionInvalid:
                                this.ShowSignInError(LoginController.NoAuthCustomerMessage);
                                break;
                            case AuthCancelledCustomer:
                                this.ShowSignInError(LoginController.NoAuthCancelledCustomerMessage);
                                break;
                            case AuthLockedCustomer:
                                HandleLockedCustomer(customerID);
                                break;
                            case AuthMfaLocked:
                                this.ShowTwoFactorAuthenticationHelp(LoginController.NoAuthMfaLocked);
                                break;
                            default:
                                this.ShowSignInError(serverResponse.SecurityViolation);
                                break;
                        }
                        return LoginReport.NotAuthenticated;
                    }
                }

                // A customer account was already given, so a further customer list means the login is not complete
                if (serverResponse.Data.Tables.Contains("USERCUSTOMERS"))
                {
                    return LoginReport.NotAuthenticated;
                }

                // Test that the user has permissions to run this application
                bool needNoAppPermission = this.ApplicationPermission == SecurityPermission.None;
                // HasPermission reads the list that LoadSecurityPermissions just stored for this
                // user.
                bool hasAppPermission = SystemSettingsController.HasPermission(this.ApplicationPermission);

                if (needNoAppPermission || hasAppPermission)
                {
                    // Only this path can return a successful or multifactor report.
                    return SuccessfulAuthentication(username, password, serverResponse);
                }
                // Unlike the two-argument overload, this refusal does not call the broker's
                // Logout.
                this.ShowSignInError(LoginController.NoAuthApplicationMessage);
                return LoginReport.NotAuthenticated;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return LoginReport.NotAuthenticated;
            }
        }

        /// <summary>
        /// This method takes care of the situation when the user is successfully authenticate and get the permission to access the application.
        /// </summary>
        /// <param name="username">The username of the user trying to enter the application.</param>
        /// <param name="password">The password of the user trying to enter the application.</param>
        /// <param name="response">The response of the authentication broker.</param>
        /// <returns>The LoginReport relative to the situation.</returns>
        private LoginReport SuccessfulAuthentication(string username, string password, QueryServiceResponse response)
        {
            // Authenticated is set before the multifactor decision, so it is true even when a code
            // is still required. The password is written back into the control so a later
            // customer-selection login can reuse it.
            _authenticated = true;
            _control.Password = password;
            _username = username;

            // The CustomerCustomization table is read directly from the response data.
            // ProcessCustomization decides from its row count whether to load or clear a
            // customization.
            ProcessCustomization(response.Data.Tables["CustomerCustomization"]);

            // The response's Text field holds JSON with a NeedMfa flag and the list of offered
            // methods.
            LoginOptionResponse result = JsonConvert.DeserializeObject<LoginOptionResponse>(response.Text);
            _mfaOptions = result.MfaOptions;
            // A method is preselected only when exactly one is offered. For example, with an email
            // and a phone option the selection stays null and ChooseMfaOption is returned; with
            // only email, email is chosen and MfaChallenge is returned.
            _selectedMfaOption = _mfaOptions.Length == 1 ? _mfaOptions.First() : null; ;

            if (result.NeedMfa)
            {
                if (_mfaOptions.Length > 1)
                    return LoginReport.ChooseMfaOption;
                return LoginReport.MfaChallenge;
            }
            // No multifactor step is needed, so the login is complete and the caller raises
            // LoginSuccessful.
            return LoginReport.AuthenticatedHaveCustomer;
        }

        /// <summary>
        /// This method takes care when the application upgrades the customization
        /// </summary>
        /// <param name="customizationTable"></param>
        private void ProcessCustomization(DataTable customizationTable)
        {
            // The customization instance is keyed by the SoftwareApplicationId app setting. Only a
            // table with exactly one row changes anything; zero or several rows leave the current
            // customization in place.
            var CC = CustomizationController.GetInstance(ConfigurationManager.AppSettings["SoftwareApplicationId"]);

            if (customizationTable.Rows.Count == 1)
            {
                var customizationDMSFileValue = customizationTable.Rows[0]["CustomizationDMSFile"];
                // A DBNull or any non-Guid value becomes null through the as cast, which clears
                // the customization. A Guid value loads that file.
                var customizationDMSFile = customizationDMSFileValue as Guid?;
                if (!customizationDMSFile.HasValue)
                {
                    CC.ClearCustomization();
                    return;
                }
                CC.LoadCustomization(customizationDMSFile.Value);
            }
        }

        /// <summary>
        /// Performs the login
        /// </summary>
        /// <param name="username">The username to login</param>
        /// <param name="password">The password to login or to reset</param>
        /// <returns>LoginReport describing the result of login authentication</returns>
        private LoginReport Login(string username, string password)
        {
            // Cleared first, as in the three-argument overload, so any early return leaves
            // Authenticated false.
            _authenticated = false;
            try
            {
                // Perform the login
                QueryServiceResponse serverResponse = this.ServerLogin(username, GetSHA1Hash(password), password);

                // Unlike the three-argument overload, this branch also requires a stored
                // CustomerId above zero, meaning one that ServerLogin or an earlier login has set.
                // Locked customers are checked against that stored ID.
                if (SystemSettingsController.CustomerId > 0 && CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-payment-method-login") && SystemSettingsController.HasPermission(SecurityPermission.ManageBilling))
                {
                    // Evaluate the response
                    if (!serverResponse.Success && serverResponse.SecurityViolation != AuthLockedCustomer)
                    {
                        // This switch has no case for CustomerSelectionInvalid, so that code
                        // reaches default and is shown as raw text.
                        switch (serverResponse.SecurityViolation)
                        {
                            case AuthLockedOut:
                                this.ShowLockoutMessage();
                                break;
                            case AuthLockedOutNow:
                                this.ShowLockoutPasswordMessage();
                                this.AuditLockUser(username);
                                break;
                            case AuthNoAuth:
                                this.ShowSignInError(LoginController.NoAuthPasswordMessage);
                                break;
                            case AuthCancelledCustomer:
                                this.ShowSignInError(LoginController.NoAuthCancelledCustomerMessage);
                                break;
                            case AuthPasswordExpired:
                                MessageBox.Show(LoginController.PasswordExpiredMessage, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return this.HandlePasswordChange(username, false);
                            case AuthMfaLocked:
                                this.ShowTwoFactorAuthenticationHelp(LoginController.NoAuthMfaLocked);
                                break;
                            default:
                                this.ShowSignInError(serverResponse.SecurityViolation);
                                break;
                        }

                        return LoginReport.NotAuthenticated;
                    }
                    else if (serverResponse.SecurityViolation == AuthLockedCustomer)
                    {
                        // The past-due lookup uses the customer ID from the settings controller,
                        // because no customer was chosen in this round.
                        HandleLockedCustomer(SystemSettingsController.CustomerId);
                    }
                }
                else
                {
                    // Evaluate the response
                    if (!serverResponse.Success)
                    {
                        switch (serverResponse.SecurityViolation)
                        {
                            case AuthLockedOut:
                                this.ShowLockoutMessage();
                                break;
                            case AuthLockedOutNow:
                                this.ShowLockoutPasswordMessage();
                                this.AuditLockUser(username);
                                break;
                            case AuthNoAuth:
                                this.ShowSignInError(LoginController.NoAuthPasswordMessage);
                                break;
                            case AuthCancelledCustomer:
                                this.ShowSignInError(LoginController.NoAuthCancelledCustomerMessage);
                                break;
                            case AuthLockedCustomer:
                                HandleLockedCustomer(SystemSettingsController.CustomerId);
                                break;
                            case AuthPasswordExpired:
                                MessageBox.Show(LoginController.PasswordExpiredMessage, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return this.HandlePasswordChange(username, false);
                            case AuthMfaLocked:
                                this.ShowTwoFactorAuthenticationHelp(LoginController.NoAuthMfaLocked);
                                break;
                            default:
                                this.ShowSignInError(serverResponse.SecurityViolation);
                                break;
                        }
                        return LoginReport.NotAuthenticated;
                    }
                }

                // OAuth
                OAuth(username, password);

                // If the login attempt succeeded, return a report that the user must select a customer account
                if (serverResponse.Data.Tables.Contains("USERCUSTOMERS"))
                {
                    // The customer list is cached for Event_Login to build the selection control,
                    // and the password is kept for the second login. The application permission is
                    // not checked yet; the three-argument Login checks it after the customer is
                    // chosen.
                    this._customerList = serverResponse.Data.Tables["USERCUSTOMERS"].DefaultView;
                    _control.Password = password;
                    return LoginReport.AuthenticatedNeedCustomer;
                }

                // Test that the user has permissions to run this application
                bool needNoAppPermission = this.ApplicationPermission == SecurityPermission.None;
                bool hasAppPermission = SystemSettingsController.HasPermission(this.ApplicationPermission);

                if (needNoAppPermission || hasAppPermission)
                {
                    return SuccessfulAuthentication(username, password, serverResponse);
                }
                else
                {
                    // The server session was already opened, so it is closed before the refusal is
                    // shown.
                    IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
                    broker.Logout();
                    this.ShowSignInError(LoginController.NoAuthApplicationMessage);
                    return LoginReport.NotAuthenticated;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return LoginReport.NotAuthenticated;
            }
        }
        /// <summary>
        /// Called after a successful server login and before the customer-list check. It tries
        /// twice, then logs the last failure silently, so a token failure never changes the
        /// LoginReport. The tokens it gets are stored in SystemSettingsController.
        /// </summary>
        public static void OAuth(string username, string password)
        {
            try
            {
                // Retry once on failure
                try
                {
                    PrivateOAuth(username, password);
                }
                catch (Exception)
                {
                    PrivateOAuth(username, password);
                }
            }
            catch (Exception ex)
            {

                // log the exception
                ExceptionHandler.HandleExceptionSilent(ex);
                return;
            }
        }

        /// <summary>
        /// The request XML carries the AppID from configuration and the HTML-encoded credentials,
        /// so markup characters become entities; for example "a&lt;b" is sent as "a&amp;lt;b".
        /// </summary>
        private static void PrivateOAuth(string username, string password)
        {
            var client = CreateOAuthClient();
            var req = string.Format(@"<AuthenticateRequest xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.datacontract.org/2004/07/OAuthService.RequestResponse""><AppID>{0}</AppID><Password>{1}</Password><Username>{2}</Username></AuthenticateRequest>"
                                     , ConfigurationManager.AppSettings["OAuthService.AppId"]
                                     , HttpUtility.HtmlEncode(password)
                                     , HttpUtility.HtmlEncode(username));

            // Encoding.ASCII writes exactly one byte per character, so the character count set
            // here equals the number of bytes written below.
            client.ContentLength = req.Length;
            using (var stream = client.GetRequestStream())
            {
                var data = Encoding.ASCII.GetBytes(req);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                // The response is read inside the using block, while the request stream is still
                // open, and the tokens are stored before the stream is disposed.
                ProcessOAuthResp(client);
            }
        }
        /// <summary>
        /// Public refresh entry with the same retry-once pattern. A timeout on the second attempt
        /// is ignored without logging, a UriFormatException is swallowed, and every other failure
        /// is logged silently.
        /// </summary>
        public static void OAuthRefresh()
        {
            try
            {
                // Retry once on failure
                try
                {
                    PrivateOAuthRefresh();
                }
                catch (Exception)
                {
                    PrivateOAuthRefresh();
                }
            }
            catch (WebException webEx)
            {
                // Timeouts are recognised by matching the exception message text.
                if (webEx.Message.Contains("The operation has timed out"))
                {
                    return;
                }
                // log the exception
                ExceptionHandler.HandleExceptionSilent(webEx);
            }
            catch (UriFormatException)
            {
                //occurs when Access_Token is empty (uri=resource/asynconeway/null%20IsValidTokenRequest)
            }
            catch (Exception ex)
            {
                // log the exception
                ExceptionHandler.HandleExceptionSilent(ex);
            }
        }

        private static void PrivateOAuthRefresh()
        {
            // The stored access token is checked with the server first. A refresh request is sent
            // only when that check returns false, and its reply replaces both stored tokens.
            if (!IsValidToken())
            {
                var client = CreateOAuthClient();
                var req = string.Format(@"<AuthenticateRequest xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.datacontract.org/2004/07/OAuthService.RequestResponse""><AppID>{0}</AppID><RefreshToken>{1}</RefreshToken></AuthenticateRequest>"
                                         , ConfigurationManager.AppSettings["OAuthService.AppId"]
                                         , HttpUtility.HtmlEncode(SystemSettingsController.Refresh_Token));
                client.ContentLength = req.Length;
                using (var stream = client.GetRequestStream())
                {
                    var data = Encoding.ASCII.GetBytes(req);
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                    ProcessOAuthResp(client);
                }
            }
        }

        private static bool IsValidToken()
        {
            // The token check posts only the HTML-encoded access token to the one-way validation
            // endpoint. No app ID or credentials are sent.
            var client = CreateOAuthClientIsValidToken();
            var req = string.Format(@"<IsValidTokenRequest xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.datacontract.org/2004/07/OAuthService.RequestResponse""><AccessToken>{0}</AccessToken></IsValidTokenRequest>"
                                     , HttpUtility.HtmlEncode(SystemSettingsController.Access_Token));

            client.ContentLength = req.Length;
            using (var stream = client.GetRequestStream())
            {
                var data = Encoding.ASCII.GetBytes(req);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                return ProcessIsValidTokenResp(client);
            }
        }

        private static WebRequest CreateOAuthClient()
        {

            //Obtain Address from Public Directory
            string address;
            // The OAuth address comes from the public directory under the OAuthProvider name, and
            // the lookup result is not checked. A new request is created on every call, since a
            // WebRequest can only be sent once.
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName(
                "OAuthProvider", out address);

            var url = string.Format("{0}/xml/asynconeway/AuthenticateRequest", address);
            var client = WebRequest.Create(url);
            client.ContentType = "application/xml";
            client.Method = "POST";
            return client;
        }

        private static WebRequest CreateOAuthClientIsValidToken()
        {

            //Obtain Address from Public Directory
            string address;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName(
                "OAuthProvider", out address);

            // Same as CreateOAuthClient, but pointed at the one-way IsValidTokenRequest path
            // instead of the asynchronous authenticate path.
            var url = string.Format("{0}/xml/oneway/IsValidTokenRequest", address);
            var client = WebRequest.Create(url);
            client.ContentType = "application/xml";
            client.Method = "POST";
            return client;
        }

        private static void ProcessOAuthResp(WebRequest client)
        {
            var doc = new XmlDocument();
            using (var webResponse = client.GetResponse())
            {
                using (var responseStream = new StreamReader(webResponse.GetResponseStream()))
                {
                    doc.LoadXml(responseStream.ReadToEnd());
                }
            }

            // The root element's namespace is bound to the prefix "root" so the XPath queries can
            // match namespaced elements. The first access_token and refresh_token found anywhere
            // in the document are used.
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("root", doc.DocumentElement.NamespaceURI);

            var access_token = doc.SelectSingleNode("//root:access_token", nsmgr);
            var refresh_token = doc.SelectSingleNode("//root:refresh_token", nsmgr);
            // A reply without either element gives a null node, and the NullReferenceException
            // that follows is handled by the retry and logging in OAuth or OAuthRefresh.
            SystemSettingsController.Access_Token = access_token.InnerText;
            SystemSettingsController.Refresh_Token = refresh_token.InnerText;
        }

        private static bool ProcessIsValidTokenResp(WebRequest client)
        {
            var doc = new XmlDocument();
            using (var webResponse = client.GetResponse())
            {
                using (var responseStream = new StreamReader(webResponse.GetResponseStream()))
                {
                    doc.LoadXml(responseStream.ReadToEnd());
                }
            }

            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("root", doc.DocumentElement.NamespaceURI);

            var isValidToken = doc.SelectSingleNode("//root:IsValidToken", nsmgr);
            bool parse = false;
            // TryParse accepts "true" or "false" in any letter case. Any other text leaves parse
            // false, which makes PrivateOAuthRefresh request new tokens.
            bool.TryParse(isValidToken.InnerText, out parse);
            return parse;
        }

        /// <summary>
        /// gets the contact message for the help user with password issues
        /// </summary>
        /// <returns>string</returns>
        private string GetContactMessage()
        {
            string phone = string.Empty;
            string email = string.Empty;
            // An exception while reading the lockout settings is swallowed, and the empty defaults
            // select the no-contact message.
            try
            {
                phone = SystemSettingsController.LockoutPhone;
                email = SystemSettingsController.LockoutEmail;
            }
            catch
            {
            }

            string contactMessage;
            if ((phone.Length > 0) && (email.Length > 0))
            {
                // The phone is split into groups of 3, 3 and 4 characters. For example,
                // "0123456789" with email e becomes " by phone at (012) 345-6789 or email at e."
                contactMessage = string.Format(LoginController.ContactMessagePhoneEmail, phone.Substring(0, 3), phone.Substring(3, 3), phone.Substring(6, 4), email);
            }
            else if (phone.Length > 0)
            {
                contactMessage = string.Format(LoginController.ContactMessagePhoneOnly, phone.Substring(0, 3), phone.Substring(3, 3), phone.Substring(6, 4));
            }
            else if (email.Length > 0)
            {
                contactMessage = string.Format(LoginController.ContactMessageEmailOnly, email);
            }
            else
            {
                contactMessage = LoginController.ContactMessageNoOptions;
            }

            // The rebranding step is applied to every variant, including the plain period used
            // when no contact options exist.
            contactMessage = AppearanceManager.RebrandString(contactMessage);
            return contactMessage;
        }

        /// <summary>
        /// Displays a generic error message to the user
        /// </summary>
        /// <param name="errorMessage">Error message text</param>
        private void ShowSignInError(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Sign In Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Shows an error message related to submiting the code to authenticate.
        /// </summary>
        /// <param name="errorMessage"></param>
        private void ShowTwoFactorAuthenticationError(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Two-Factor Authentication Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Shows an alert to the user with extra information about multifactor authentication.
        /// </summary>
        /// <param name="errorMessage">The error message related to the multifactor authentication.</param>
        private void ShowTwoFactorAuthenticationHelp(string errorMessage)
        {
            // A new alert is created and shown modally on each call, carrying the help link
            // resolved by SetHelpUrl. Code after the call waits until the user closes it.
            _mfaAlert = new MultifactorAuthenticationAlert();
            _mfaAlert.HelpLink = this.helpLink;
            _mfaAlert.lblText = errorMessage;
            _mfaAlert.ShowDialog();
        }

        /// <summary>
        /// Displays an error message indicating the user's account has been locked
        /// </summary>
        private void ShowLockoutMessage()
        {
            this.ShowSignInError(LoginController.LockoutMessage);
        }
        /// <summary>
        /// Displays an error message indicating the user's account has been locked
        /// </summary>
        private void ShowLockoutPasswordMessage()
        {
            this.ShowSignInError(LoginController.LockoutPasswordMessage);
        }
        /// <summary>
        /// Displays an error message indicating the user's account has been locked because of secret answer
        /// </summary>
        private void ShowLockoutSecretAnswerMessage()
        {
            // The contact details are appended directly after the message, so the message text and
            // the contact fragment join without a space.
            this.ShowSignInError(LoginController.LockoutSecretAnswerMessage + this.GetContactMessage());
        }
        /// <summary>
        /// Computes the SHA1 hash of a string
        /// </summary>
        /// <param name="data">String data to hash</param>
        /// <returns>Hashed data</returns>
        public static string GetSHA1Hash(string data)
        {
            // The hash is taken over UTF-16 little-endian bytes. Its 20 bytes are written as
            // uppercase two-digit hex, a byte of 0x0A becoming "0A", which always gives 40
            // characters.
            SHA1 hashProvider = SHA1.Create();
            byte[] dataArray = Encoding.Unicode.GetBytes(data);
            byte[] hashArray = hashProvider.ComputeHash(dataArray);
            StringBuilder stringBuilder = new StringBuilder(40);
            foreach (byte currentByte in hashArray)
            {
                stringBuilder.Append(currentByte.ToString("X2"));
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Validates the user-submitted password
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void ChangePasswordForm_ValidatePassword(object sender, CancelEventArgs e)
        {
            // The checks run in a fixed order: old password present, the new password matching the
            // confirm field, the local policy, then the server. The first failure sets Cancel,
            // shows its message and stops, so the server is only called with a password that
            // passed every local check.
            ChangePasswordForm form = sender as ChangePasswordForm;
            PasswordPolicy policy = form.Policy;

            if (form.OldPasswordEnabled)
            {
                if (form.OldPassword.Length < 1)
                {
                    e.Cancel = true;
                    form.ShowPasswordValidationError(LoginController.NoOldPasswordMessage);
                    return;
                }
            }

            if (form.NewPassword != form.NewPassword2)
            {
                e.Cancel = true;
                form.ShowPasswordValidationError(LoginController.NewPasswordsDontMatchMessage);
                return;
            }

            // Evaluate the password against the system policy
            PasswordPolicyValidationResult Validation = policy.ValidatePassword(form.NewPassword);
            if (Validation.Success)
            {
                // Attempt to change the password
                IAuthenticationBroker oAuthenticationBroker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker();
                try
                {
                    // The secret question ID and answer are always sent empty from this handler,
                    // whatever the dialog's IsSecretAnswerRequired setting is.
                    string oldHash = GetSHA1Hash(form.OldPassword);
                    string secretQuestionID = "";
                    string secretAnswer = "";

                    // The change uses the _username stored by HandlePasswordChange and sends both
                    // the hashes and the plain old and new passwords.
                    UpdateServiceResponse response = oAuthenticationBroker.SetPassword(_username, oldHash, GetSHA1Hash(form.NewPassword), secretQuestionID, secretAnswer, true, form.OldPassword, form.NewPassword, "");

                    // Evaluate the response
                    if (!response.Success)
                    {
                        e.Cancel = true;
                        switch (response.SecurityViolation)
                        {
                            case AuthLockedOut:
                                this.ShowLockoutMessage();
                                break;
                            // Unlike the login paths, this LockedOutNow case shows the message
                            // without calling AuditLockUser.
                            case AuthLockedOutNow:
                                this.ShowLockoutPasswordMessage();
                                break;
                            case AuthBadPassword:
                                this.ShowSignInError(LoginController.BadPasswordMessage + GetContactMessage());
                                break;
                            case AuthNoAuth:
                                this.ShowSignInError(LoginController.NoAuthResetPasswordMessage);
                                break;
                            case AuthPasswordMatch:
                                // PasswordMatch and unknown violations are shown inside the form
                                // rather than as a message box, so the user can edit the password
                                // in place.
                                form.ShowPasswordValidationError(policy.DefaultValidationError);
                                break;
                            default:
                                form.ShowPasswordValidationError(response.SecurityViolation);
                                break;
                        }
                        return;
                    }

                    // Perform the login now
                    this.ServerLogin(_username, form.NewPassword, form.NewPassword);

                }
                catch (Exception ex)
                {
                    // log the exception
                    ExceptionHandler.HandleException(ex);
                }
            }
            else
            {
                e.Cancel = true;
                form.ShowPasswordValidationError(Validation.ValidationError);
            }
        }
        /// <summary>
        /// Handles selected customer account that is locked
        /// </summary>
        /// <param name="customerID">Customer account ID</param>
        private void HandleLockedCustomer(int customerID)
        {
            // Only the first row of PastDueStatus is read, with direct casts of the flag and both
            // message columns. When the account is locked for a past-due payment, billing managers
            // get OK and Cancel, and OK opens the payment page; everyone else gets the non-admin
            // text. Otherwise a fixed locked message is shown, with the admin wording only when
            // the feature flag is on.
            DataView pastDueStatus = this.GetPastDueStatus(customerID);
            bool showPastDueWarning = (bool)pastDueStatus[0]["LockedForPastDuePayment"];
            string showPastDueWarningMessage = (string)pastDueStatus[0]["LockedForPastDuePaymentMessage"];
            string showPastDueWarningMessageNonAdmin = (string)pastDueStatus[0]["LockedForPastDuePaymentMessageNonAdmin"];
            if (showPastDueWarning)
            {
                if (SystemSettingsController.HasPermission(SecurityPermission.ManageBilling))
                {
                    DialogResult result = MessageBox.Show(showPastDueWarningMessage, "Sign In Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.OK)
                    {
                        Process.Start(LoginController.ChangePaymentInfoUrl);
                    }
                }
                else
                {
                    MessageBox.Show(showPastDueWarningMessageNonAdmin, "Sign In Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            else
            {
                if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-payment-method-login"))
                {
                    if (SystemSettingsController.HasPermission(SecurityPermission.ManageBilling))
                    {
                        this.ShowSignInError(NoAuthLockedCustomerMessageAdmin);
                    }
                    else
                    {
                        this.ShowSignInError(NoAuthLockedCustomerMessage);
                    }
                }
                else
                {
                    this.ShowSignInError(NoAuthLockedCustomerMessage);
                }
            }
        }

        /// <summary>
        /// Handles selected customer past due warning
        /// </summary>
        /// <param name="customerID">Customer account ID</param>
        private void HandlePastDueWarning(int customerID)
        {
            // Same row and casts as HandleLockedCustomer, but with the warning columns. Billing
            // managers always have the payment page opened after the message, while others only
            // see their own text.
            DataView pastDueStatus = this.GetPastDueStatus(customerID);
            bool showPastDueWarning = (bool)pastDueStatus[0]["ShowPastDueWarning"];
            string showPastDueWarningMessage = (string)pastDueStatus[0]["ShowPastDueWarningMessage"];
            string showPastDueWarningMessageNonAdmin = (string)pastDueStatus[0]["ShowPastDueWarningMessageNonAdmin"];
            if (showPastDueWarning)
            {
                if (SystemSettingsController.HasPermission(SecurityPermission.ManageBilling))
                {
                    MessageBox.Show(showPastDueWarningMessage, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Process.Start(LoginController.ChangePaymentInfoUrl);
                }
                else
                {
                    MessageBox.Show(showPastDueWarningMessageNonAdmin, "Sign In", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Gets the past due status for account ID
        /// </summary>
        /// <param name="customerID">Customer account ID</param>
        private DataView GetPastDueStatus(int customerID)
        {
            IAuthenticationBroker authenticationBroker = BrokerFactory.GetAuthenticationBroker();
            QueryServiceResponse response = authenticationBroker.GetPastDueStatus(customerID);
            // The default view of the PastDueStatus table is returned without any filter or sort,
            // so callers index row 0 in server order.
            DataView data = (response.Data.Tables["PastDueStatus"]).DefaultView;
            return data;
        }

        /// <summary>
        /// Calls the service to audit (non-blocking) locking the user account.
        /// </summary>
        /// <param name="username">Username of the user whose account is locked.</param>
        private void AuditLockUser(string username)
        {
            try
            {
                // Failures are logged silently, so an audit problem never interrupts the lockout
                // message or the login result. The reason text sent is always the same.
                IAuthenticationBroker authenticationBroker = BrokerFactory.GetAuthenticationBroker();
                authenticationBroker.AuditLockUser(username, "Exceeded password attempts", username);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExceptionSilent(ex);
            }
        }
        /// <summary>
        /// Gets the Url address of the specific help page to be opened by any component of the application.
        /// The service to find the address is the Public Directory Service.
        /// </summary>
        private void SetHelpUrl()
        {
            // The help link is the address found under the Website.Norvavo.Help service name plus
            // the MFA entry's value from the client configuration section. With no MFA entry, only
            // the base address is kept.
            var directory = new PublicDirectoryServiceRepository();
            var HelpUrlElementMFA = PMClientSection.CurrentConfiguration.HelpUrls
                .OfType<HelpUrlElement>().FirstOrDefault(x => x.HelpUrlKey == "MFA");
            directory.TryGetServiceAddressByName("Website.Norvavo.Help", out helpLink);
            helpLink += HelpUrlElementMFA != null
                ? HelpUrlElementMFA.HelpUrlValue
                : string.Empty;
        }

    }
    #endregion
}
