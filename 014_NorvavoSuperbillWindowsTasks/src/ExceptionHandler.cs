using System;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Configuration;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;

using Belikov.GenuineChannels;

using Norvavo.Windows.Forms.Service.ErrorSubmission;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;

using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Drawing.Printing;

namespace Norvavo.Superbill.Windows.Tasks
{
	public class ExceptionHandler : Norvavo.Windows.Tasks.ILogHelper
	{
		public enum ActivityTopic
		{
			General,
			Printing
		}

		#region Constants

		protected const string APP_NAME_KEY						= "EXCEPTION_REPORT_APP_NAME";
		protected const string DEFAULT_APP_NAME					= "KBAS";

		protected const string EXCEPTION_REPORT_URL_KEY			= "EXCEPTION_REPORT_URL";
		protected const string DEFAULT_EXCEPTION_REPORT_URL		= "http://errors.example/SubmitError.asmx";

		protected const string TXT_CONTEXT_CALL_ERROR			= "A CallContext error occurred. Please submit the problem report to Norvavo.";
		protected const string TXT_RELOGIN_ERROR				= "Sorry, an error that occurred previously requires that you close and re-login into the application. We apologize for the problem.";
		protected const string TXT_PRINTER_ERROR				= "Sorry, the system could not reach your printer. Please contact your local network administrator.";

		protected const string TXT_FILE_VERSION_ERROR			= "The System couldn't get the File Vesion Information";
		protected const string TXT_SERVER_CONECTION_ERROR			= " - Server Connection Error";
		protected const string TXT_SERVER_CONECTION_L2_ERROR		= "You have lost your connection to the server.";
		protected const string TXT_SERVER_CONECTION_L3_ERROR		= "Please check that you are connected to the Internet and start the application again.";

		protected const string TXT_SERVICE_ERROR				= "Service Error";
		protected const string TXT_VALIDATION_ERROR				= "Validation Error";
		protected const string TXT_NO_DATA_ERROR				= "Validation or No Data Error";

		protected const string TXT_USER_ID_LBL							= "User ID:";
		protected const string TXT_CUSTOMER_ID_LBL			            = "Customer ID:";
		protected const string TXT_VERSION_STRING_LBL		            = "Version String:";
		protected const string TXT_CLICK_OK_CANCEL_LBL					 = "Click OK to quit the application, or Cancel to attempt to continue.";

		#endregion Constants

		#region Fields

		/// <summary> The application name reported with exceptions </summary> 
		private String _appName;

		/// <summary> The url to which exceptions should be reported </summary>
		private String _exceptionReportUrl;
		#endregion Fields

		private static ExceptionHandler _instance;

		public ExceptionHandler()
		{
			try
			{
				_appName = ConfigurationManager.AppSettings[APP_NAME_KEY];
				_exceptionReportUrl = ConfigurationManager.AppSettings[EXCEPTION_REPORT_URL_KEY];
				// IsWellFormedUriString returns false for null, so a missing or malformed URL
				// setting falls back to the default URL without throwing.
				if (!Uri.IsWellFormedUriString(_exceptionReportUrl, UriKind.Absolute))
				{
					_exceptionReportUrl = DEFAULT_EXCEPTION_REPORT_URL;
				}
			}
			catch
			{
				_appName = DEFAULT_APP_NAME;
				_exceptionReportUrl = DEFAULT_EXCEPTION_REPORT_URL;
			}
		}

		/// <summary>
		/// The shared handler is created lazily on first use. Every static entry point reaches the
		/// instance members through it.
		/// </summary>
		private static ExceptionHandler GetInstance()
		{
			if (_instance == null)
			{
				_instance = new ExceptionHandler();
			}
			return _instance;
		}

		public static string EmailAddress
		{
			get
			{
				return ExceptionDialog.DefaultEmailAddress;
			}
			set
			{
				ExceptionDialog.DefaultEmailAddress = value;
			}
		}

		/// <summary>
		/// * Submits an exception report for the passed in message
		///	* Shows a message box with the passed in message 
		/// </summary>
		/// <param name="message">The message to display in the modal messagebox</param>
		public static void HandleException(String message)
		{
			GetInstance().HandleExceptionInternal(message);			
		}

		protected void HandleExceptionInternal(string message)
		{
			// An exception built here was never thrown, so it has no stack trace and the report
			// carries no stack trace section.
			SubmitException(new Exception(message));
			MessageBox.Show(message);
		}

		/// <summary>
		/// * Handles exceptions and filters context not set exceptions, which close the application.
		/// * Treats lost server connections as critical errors.
		///	* Shows the exception dialog for all other exceptions
		/// </summary>
		/// <param name="e">The exception to handle</param>
		public static void HandleException(Exception e)
		{
			GetInstance().HandleExceptionInternal(e);
		}

		protected void HandleExceptionInternal(Exception e)
		{
			String title			= AppearanceManager.Strings["application.name"];
			// The active form's caption replaces the application name as the title, so the dialog
			// names the window the user was working in.
			if (Form.ActiveForm != null)
			{
				title = Form.ActiveForm.Text;
			}

			// Only one level of wrapping is unwrapped, so a ContextNotSetException nested two
			// levels deep falls through to the generic dialog instead of ending the process.
			if (e.InnerException is ContextNotSetException)
			{
				e = e.InnerException;
			}

			if(e is ContextNotSetException)
			{
				// The raw exception text is shown only when the setting is exactly the lowercase
				// string "true". Any other value, or a missing key, shows the re-login text.
				ShowExceptionDialogAndLogError(title, 
					"true" == ConfigurationManager.AppSettings["Debug.EnableCallContextTracking"] ? AppearanceManager.RebrandString(e.Message) : TXT_RELOGIN_ERROR, e);
					// Environment.Exit ends the process right after the dialog closes, without the
					// orderly form shutdown that Application.Exit gives. Code after this branch
					// never runs for context errors.
					Environment.Exit(1);
			}
			else if(e is WebException)
			{
				HandleWebException(title, (WebException) e);
			}
			else if (e is OperationException)
			{
				HandleChannelOperationException(title, (OperationException) e);
			}
			else
			{
				// The match on "window handle" is case-sensitive. The original exception is kept
				// as the inner exception, so its own message and stack still reach the report
				// through the inner-exception loop.
				if ( ( e is Win32Exception ) && ( ( Win32Exception )e ).Message.Contains(@"window handle") )
				{
					Win32Exception win32Exception = ( Win32Exception )e;
					e = new Exception( string.Format ( "Handle count: {0}\r\nError code: {1}", TaskManager.GetUserObjects(), win32Exception.ErrorCode ), win32Exception );
				}
				else if( ( e is Win32Exception ) )
				{
					Win32Exception win32Exception = ( Win32Exception )e;
					e = new Exception(string.Format("Win32Exception with code error code: {0}, native error code: {1}", win32Exception.ErrorCode, win32Exception.NativeErrorCode), win32Exception );
				}

				ShowExceptionDialogAndLogError(title, e.Message, e);
            }
        }

		public static void HandleException(string message, Exception e)
		{
			GetInstance().HandleExceptionInternal(message, e);
		}

		public static void HandleException(ActivityTopic topic, Exception e)
		{
			switch (topic)
			{
				case ActivityTopic.Printing:
					GetInstance().HandleExceptionInternal(TXT_PRINTER_ERROR, e);
					break;
				case ActivityTopic.General:
				default:
					// General and any unlisted topic show the exception's own message.
					GetInstance().HandleExceptionInternal(e.Message, e);
					break;
			}
		}

		protected void HandleExceptionInternal(string message, Exception e)
		{
			String title = AppearanceManager.Strings["application.name"];
			if (Form.ActiveForm != null)
			{
				title = Form.ActiveForm.Text;
			}

			// The message argument is used only in the final branch. Web, printer, context and
			// channel failures show fixed texts. Unlike the single-argument overload, the inner
			// exception is not unwrapped here.
			if (e is WebException)
			{
				HandleWebException(title, (WebException)e);
			}
			else if (e is InvalidPrinterException)
			{
				ShowExceptionDialogAndLogError(title, TXT_PRINTER_ERROR, e);
			}
			else if (e is ContextNotSetException && "true" == ConfigurationManager.AppSettings["Debug.EnableCallContextTracking"])
			{
				ShowExceptionDialogAndLogError(title, AppearanceManager.RebrandString(TXT_CONTEXT_CALL_ERROR), e);
			}
			else if (e is ContextNotSetException)
			{
				ShowExceptionDialogAndLogError(title, TXT_RELOGIN_ERROR, e);
			}
			else if (e is OperationException)
			{
				HandleChannelOperationException(title, (OperationException)e);
			}
			else
			{
				ShowExceptionDialogAndLogError(title, message, e);
			}
		}

		/// <summary>
		/// * Shows the exception dialog
		/// * Submits the exception report when the dialog does not
		/// </summary>
		/// <param name="e">The exception to display in the modal dialog</param>
		public static void LogErrorAndShowExceptionDialog(Exception e)
		{
            GetInstance().ShowExceptionDialogAndLogError(e);
		}

		/// <summary>
		/// * Shows the exception dialog
		/// * Submits the exception report when the dialog does not
		/// </summary>
		/// <param name="e">The exception to display in the modal dialog</param>
		public void ShowExceptionDialogAndLogError(Exception e)
		{
			string title			= AppearanceManager.Strings["application.name"];
			String errorMessage		= e.Message;
			
			ShowExceptionDialogAndLogError(title, errorMessage, e);
		}

		private void ShowExceptionDialogAndLogError(String title, String errorMessage, Exception e)
		{
			// These are static settings on the dialog, so they are set again before every show to
			// carry this handler's values.
			ExceptionDialog.AppName				= _appName;
			ExceptionDialog.SubmitUrl			= _exceptionReportUrl;

			DialogResult? dr = ExceptionDialog.Show(title, errorMessage, e);

			// A null result means the dialog did not report the error itself, so it is submitted
			// here. ValidationException is never submitted from this path.
			if (!dr.HasValue && !(e is ValidationException))
			{
				HandleExceptionSilent(e);
			}
		}

		public static void HandleExceptionSilent(Exception e)
		{
			GetInstance().SubmitException(e);
		}

		private void SubmitException(Exception e)
		{
			SubmitError submitError = new SubmitError();
			submitError.Url = _exceptionReportUrl;

			// index 0 is user id
			int? userId		= SystemSettingsController.UserId;

			// index 1 is customer id
			int? customerId = SystemSettingsController.CustomerId;

			// index 2 is operating system
			String os		= System.Environment.OSVersion.VersionString;
			
			// build the exception message
			StringBuilder more_info			= new StringBuilder();

			// GetEntryAssembly can return null, for example when the process was not started from
			// a managed executable. The report then carries the fallback version text.
			Assembly asm					= Assembly.GetEntryAssembly();
			FileVersionInfo fileVersionInfo	= null;
			if(asm != null)
				fileVersionInfo				= FileVersionInfo.GetVersionInfo(asm.Location);;

			String fileVersion				= (fileVersionInfo != null ? fileVersionInfo.FileVersion : TXT_FILE_VERSION_ERROR);

			// user id 
			if (userId.HasValue)
				more_info.AppendFormat("{0} {1}. ", TXT_USER_ID_LBL, userId.Value);

			if (customerId.HasValue)
				more_info.AppendFormat("{0} {1}. ", TXT_CUSTOMER_ID_LBL, customerId.Value); 

			// version string
			if ( !string.IsNullOrEmpty(os) )
				more_info.AppendFormat("{0} {1}. ", TXT_VERSION_STRING_LBL, os);

			if (!string.IsNullOrEmpty(e.StackTrace))
				more_info.AppendFormat("\n\nStack Trace:\n {0}", e.StackTrace);

			if (e.InnerException != null)
			{
				// depth of 3
				Exception ie = e.InnerException;
				// At most three inner exceptions are reported. With a chain of five, only the
				// first three below the outer exception appear.
				for (int i = 0; ie != null && i < 3; ie = ie.InnerException, ++i)
				{
					if (!string.IsNullOrEmpty(ie.Message))
						more_info.AppendFormat("\n\nInner Exception Message:\n {0}", ie.Message);

					if (!string.IsNullOrEmpty(ie.StackTrace))
						more_info.AppendFormat("\n\nInner Exception Stack Trace:\n {0}", ie.StackTrace);
				}
			}

			// submit the exception
			submitError.ReportExceptionExAsync(
				_appName,
				fileVersion,
				e.Message,
				e.ToString(),
				"nobody@mail.example",
				more_info.ToString()
			);
		}

        public static DialogResult HandleServiceResponseError(ServiceResponse response, string additionalText, MessageBoxButtons buttons, MessageBoxIcon icons)
        {
            // This overload always submits the composed message, while the one below submits only
            // when logExceptions is true.
            String errorMsg = GetServiceResponseErrorMsg(response, additionalText);

            GetInstance().SubmitException(new Exception(errorMsg));

            String title = AppearanceManager.Strings["application.name"];
            if (Form.ActiveForm != null)
            {
                title = Form.ActiveForm.Text;
            }

            return MessageBox.Show(errorMsg, title, buttons, icons);
        }

		/// <summary>
		/// Extracts the security violation and business violation exceptions from a service response and then reports the 
		/// error using the passed in text and the exceptions
		/// </summary>
		/// <param name="response">The ServiceResponse containing exceptions</param>
		/// <param name="additionalText">Additional text to the messages, generally to enlighten the user what went wrong</param>
        /// <param name="logExceptions">shall log the exceptions</param>
		public static void HandleServiceResponseError(ServiceResponse response, string additionalText = "", bool logExceptions = false)
		{
			// The composition matches GetServiceResponseErrorMsg. With additionalText "Save
			// failed", no security violation and business violation "X", the result is "Save
			// failed\r\n\r\nX", with a blank line because the prefix already ends in a line break.
			// A null response throws.
			string errorMsg						= string.Empty;

			if (!string.IsNullOrEmpty(additionalText))
			{
				errorMsg						= errorMsg + additionalText + "\r\n";
            }

			// security violation handling
			if (!string.IsNullOrEmpty(response.SecurityViolation))
			{
				errorMsg						+= response.SecurityViolation;
			}

			// business violation handling
			if (!string.IsNullOrEmpty(response.BusinessViolation))
			{
				if (errorMsg.Length > 0)
					errorMsg					+= "\r\n";
				errorMsg						+= response.BusinessViolation;
			}

            if (logExceptions)
            {
                GetInstance().SubmitException(new Exception(errorMsg));
            }

			string title						= AppearanceManager.Strings["application.name"];
			if (Form.ActiveForm != null)
				title							= Form.ActiveForm.Text;

			MessageBox.Show(errorMsg, title);
		}

		/// <summary>
		/// Gets the error message composed from security and business validation from the failure.
		/// </summary>
		/// <param name="response">The ServiceResponse containing exceptions</param>
		/// <returns>A string containing security and business validation errors.</returns>
        public static string GetServiceResponseErrorMsg(ServiceResponse response)
        {
            return GetServiceResponseErrorMsg(response, "");
        }

		/// <summary>
		/// Gets the error message composed from security and business validation from the failure.
		/// </summary>
		/// <param name="response">The ServiceResponse containing exceptions</param>
		/// <param name="additionalText">Prepended text</param>
		/// <returns>A string containing security and business validation errors.</returns>
		public static string GetServiceResponseErrorMsg(ServiceResponse response, string additionalText)
		{
			string errorMsg						= "";
			if (additionalText != null && additionalText.Length > 0) {
				errorMsg = errorMsg + additionalText + "\r\n";
			}

			// security violation handling
			if (response.SecurityViolation != null && response.SecurityViolation.Length > 0)
			{
				errorMsg						+= response.SecurityViolation;
			}

			// business violation handling
			if (response.BusinessViolation != null && response.BusinessViolation.Length > 0)
			{
				if (errorMsg.Length > 0)
					errorMsg					+= "\r\n";
				errorMsg						+= response.BusinessViolation;
			}

			return errorMsg;
		}

		/// <summary>
		/// Handles validation errors such as where the user forgets to enter some required information.
		/// </summary>
		/// <param name="message">The message to display in the MessageBox</param>
		public static void HandleValidationError(string message)
		{
			HandleValidationError(message, MessageBoxButtons.OK);
		}

		public static DialogResult HandleValidationError(string message, MessageBoxButtons buttons)
		{
			// Validation messages are shown only and never submitted to the error service.
			return MessageBox.Show(message, TXT_VALIDATION_ERROR, buttons, MessageBoxIcon.Hand);
		}

		public static void HandleNoDataError()
		{
			// Unlike validation errors, a no-data error is also submitted before it is shown.
			GetInstance().SubmitException(new Exception(TXT_NO_DATA_ERROR));
			MessageBox.Show(TXT_NO_DATA_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private void HandleWebException(string title, WebException e)
		{
			// Every WebException is treated as a lost server connection, whatever its status.
			HandleCriticalApplicationException(title + TXT_SERVER_CONECTION_ERROR, TXT_SERVER_CONECTION_L2_ERROR + "\n" + TXT_SERVER_CONECTION_L3_ERROR, e);
		}

		private void HandleCriticalApplicationException(String title, String message, Exception e)
		{
			// exit the application
			StringBuilder sb					= new StringBuilder();
			sb.Append(message);
			sb.AppendFormat("\n\n {0}", TXT_CLICK_OK_CANCEL_LBL);

			// OK quits through Application.Exit, and Cancel lets the user carry on. Connection
			// failures routed here are never submitted to the error service, since the server is
			// assumed unreachable.
			DialogResult dr						= MessageBox.Show(Form.ActiveForm, sb.ToString(), title, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);
			if (dr == DialogResult.OK)
				Application.Exit();
		}

		private void HandleChannelOperationException(String title, OperationException e)
		{
			HandleCriticalApplicationException(title + TXT_SERVER_CONECTION_ERROR, TXT_SERVER_CONECTION_L2_ERROR + "\n" + TXT_SERVER_CONECTION_L3_ERROR, e);
		}
	}
}
