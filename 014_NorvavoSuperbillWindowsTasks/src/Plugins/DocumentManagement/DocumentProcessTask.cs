/*
 * Shows a stored document's pages so the user can tie each page to a patient, encounter,
 * appointment, payment or provider record, then writes the document detail back. The constructor
 * reads the parameters, fetches the detail dataset if none was passed, and builds the control. The
 * control stays hidden until the page files exist. On first activation the page files are
 * downloaded to temp files through a modal Document Transfer task, unless the caller passed them
 * in. Record selectors and detail windows open as modal child tasks that block this one until
 * their result handlers clear Blocked. Unload disposes the image and control, deletes the temp
 * files and reports _result to the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.UI.Controls;
using Leadtools;
using Leadtools.Codecs;
using InputControl = Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls.DocumentProcessControl.InputControl;


namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	/// <summary>
	/// The framework hosts this controller; selector results, the transfer result, save and cancel
	/// all act on the shared fields below.
	/// </summary>
	[HelpTopicId("243")]
	[SoftwareFeatureRestriction(SoftwareFeature.DocumentManagement)]
	[TaskName("Document Process")]
	public class DocumentProcessTask : GenericTaskController
	{
		#region constants
		/// <summary>
		/// Keys looked up in GeneralParameters; only ParameterDmsDocumentID is required, the others
		/// let a caller pass data already loaded so the fetch or download is skipped.
		/// </summary>
		public const string ParameterPracticeID = "ParameterPracticeID";
		public const string ParameterDmsDocumentID = "ParameterDmsDocumentID";
		public const string ParameterDocumentDetailDataSet = "ParameterDocumentDetailDataSet";
		public const string ParameterDocumentPageFiles = "ParameterDocumentFiles";
		public const string ParameterImageScaleFactor = "ParameterImageScaleFactor";
		public const string ParameterImageSize = "ParametersImageSize";

		protected const string TASK_TITLE = "Process Document";
		protected const string ERROR_MESSAGE_DOCUMENT_TRANSFER_FAILED = "Unable to download the requested document. Please close this task and try again later.";
		#endregion

		#region private variables
		/// <summary>
		/// One codec instance, kept for the task's life, loads every page image shown in the
		/// viewer.
		/// </summary>
		private RasterCodecs _codecs = new RasterCodecs();
		
		private DocumentProcessControl _documentProcessControl;
		/// <summary>
		/// Makes the download or first display run only once, although OnTaskActivated runs on
		/// every activation.
		/// </summary>
		private bool _taskActivated = false;
		/// <summary>
		/// Reported to the caller in OnUnload; it is set by the transfer result, save and cancel.
		/// </summary>
		private bool _result = false;
		private int _practiceID;
		private int _dmsDocumentID;
		private DataSet _documentDetailDataSet;
		/// <summary>
		/// Holds FileDownloadRequestInfo items; null means the page files have not been downloaded
		/// yet.
		/// </summary>
		private ArrayList _documentPageFileInfo;
		/// <summary>
		/// A focus target saved while a modal child task is running and applied on the next
		/// activation, then reset to None.
		/// </summary>
		private InputControl _nextInputControl;
		#endregion
		
		#region Constructor, Dispose and OnLoad
		/// <summary>
		/// Parameters are read first because every later step needs _dmsDocumentID; a missing
		/// document ID throws ArgumentException before anything is built.
		/// </summary>
		public DocumentProcessTask(GeneralParameters parameters)
		{
			// Expected parameters available in the Parameters object
			ReadParameters(parameters);

			// Fetch the detail only when the caller did not supply it, or supplied something that
			// was not a DataSet.
			if (null == _documentDetailDataSet)
			{
				// This will load the document's detail, including list of files and other converted format
				_documentDetailDataSet 
					= DocumentDetailRecord.GetDocumentDetail(_dmsDocumentID);
			}

			// Needs a Document table with at least one row, otherwise Rows[0] throws; e.g. name
			// "Scan" with ID 42 gives the title "Process Document - Scan (42)".
			string documentName 
				= Convert.ToString(_documentDetailDataSet.Tables["Document"].Rows[0]["DocumentName"]);
			string title = TASK_TITLE + " - " + documentName + " (" + Convert.ToString(_dmsDocumentID) + ")";
			SetTitle(title);



			_documentProcessControl = new DocumentProcessControl(_documentDetailDataSet, _practiceID);
			// Hands the control to the inherited _control field.
			_control = _documentProcessControl;

			// Event Handling
			_documentProcessControl.OnCancelTask += new EventHandler(HandleEventDocumentProcessControl_OnCancelTask);
			_documentProcessControl.OnSaveTask += new EventHandler(HandleEventDocumentProcessControl_OnSaveTask);
			_documentProcessControl.ImageViewer.FullScreen += new EventHandler(ZoomableImage_FullScreen);
	
			// Ctrl+S runs the same save handler as the control's save event.
			RegisterShortcut(new ShortcutEntry(new EventHandler(HandleEventDocumentProcessControl_OnSaveTask), Shortcut.CtrlS, typeof(SaveButton)));
			_documentProcessControl.OnPageSelectionChanged += new EventHandler(HandleEventDocumentProcessControl_OnPageSelectionChanged);
			_documentProcessControl.OnRecordDetailInvoked += new EventHandler(HandleEventDocumentProcessControl_OnRecordDetailInvoked);
			_documentProcessControl.OnSelectorInvoked += new EventHandler(HandleEventDocumentProcessControl_OnSelectorInvoked);

			// InitDocProcessControlForDisplay makes the control visible once the pages are
			// available.
			if (null == _documentPageFileInfo) // hide until core data downloaded
			{
				_documentProcessControl.Visible = false;
			}

			if (parameters.ContainsKey(ParameterImageScaleFactor))
			{
				// The stored value must be a boxed float; unboxing a boxed double with this cast
				// throws InvalidCastException.
				_documentProcessControl.ScaleFactor = (float) parameters[ParameterImageScaleFactor];
			}

			if (parameters.ContainsKey(ParameterImageSize))
			{
				_documentProcessControl.InitialImageSize = new Size(((Size)parameters[ParameterImageSize]).Width, ((Size)parameters[ParameterImageSize]).Height);
			}

            MayRequestFullScreen = true;
		}

        /// <summary>
        /// A full-screen request from the image viewer is passed to the framework, which calls
        /// OnFullScreenChanged back.
        /// </summary>
        private void ZoomableImage_FullScreen(object sender, EventArgs e)
        {
            ToggleFullScreen(true);
        }

        public override void OnFullScreenChanged(bool fullScreenOn)
        {
            // Keeps the viewer's flag in step with the framework state before the base class
            // handles the change.
            _documentProcessControl.ImageViewer.FullScreenOn = fullScreenOn;
            base.OnFullScreenChanged(fullScreenOn);
        }

        /// <summary>
        /// Runs each time the task becomes active again, including after a modal child closes,
        /// which is why deferred focus is applied here.
        /// </summary>
        public override void OnTaskActivated()
		{
			if (InputControl.None != _nextInputControl)
			{
				_documentProcessControl.SetInputFocus(_nextInputControl);
				_nextInputControl = InputControl.None;
			}

			// On first activation either start the download, whose result handler shows the pages
			// later, or show the passed-in pages now.
			if (!_taskActivated)
			{
				if (null == _documentPageFileInfo)
				{
					DownloadDocumentFiles();
				}
				else
				{
					InitDocProcessControlForDisplay();
				}
				_taskActivated = true;
			}
			base.OnTaskActivated ();
		}

		protected override void OnUnload ()
		{
            // Order matters: the image and control are released before the temp files they display
            // are deleted. If an earlier step throws, the later steps are skipped, but finally
            // still runs the base unload.
            try
            {
				if (null != _documentProcessControl.SelectedImage)
				{
					_documentProcessControl.SelectedImage.Dispose();
				}
				_documentProcessControl.Dispose();
                DeleteDownloadedFiles();
                OnResult(new ResultObject(_result)); 
            }
            finally
            {
                base.OnUnload();
            }
        }

		/// <summary>
		/// Opens the selected appointment in a modal Details task; the same pattern repeats below:
		/// build the request, switch to it, and block this task until the result handler unblocks
		/// it.
		/// </summary>
		protected void OpenAppointmentDetail()
		{
			GeneralParameters parameters = new GeneralParameters();

			parameters.Add("AppointmentID", _documentProcessControl.SelectedRecordID);
			parameters.Add("Editing", true);
			parameters.Add("Recurring", false);

			TaskRequest request = new TaskRequest("Appointment Details");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleEventAppointmentDetail_Result);

			// Blocks only when the child task actually loaded; otherwise this task stays usable.
			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Appointment Details window first";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Modal appointment search; the chosen row comes back through
		/// HandleEventAppointmentSelector_Result.
		/// </summary>
		protected void OpenAppointmentSelector()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Appointment Selector";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(HandleEventAppointmentSelector_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Select Appointment window first";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Edits the selected encounter; the two parameters are added with an extra true flag,
		/// unlike the appointment ones.
		/// </summary>
		protected void OpenEncounterDetail()
		{
			GeneralParameters parameters = new GeneralParameters();

			parameters.Add("EncounterCommand", EncounterCommand.Edit, true);
			parameters.Add("EncounterID", _documentProcessControl.SelectedRecordID, true);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Encounter Detail";
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleEventEncounterDetail_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Encounter Details window first";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Modal encounter search; the row comes back through HandleEventEncounterSelector_Result.
		/// </summary>
		protected void OpenEncounterSelector()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Encounter Selector";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(HandleEventEncounterSelector_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Select Encounter window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenPatientDetail()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Patient Detail";
			request.RequestMode = RequestMode.Modal;
			// The selected record ID plus a true flag form the detail parameters; the Provider
			// Detail request reuses the same shape.
			request.Parameters = new SimpleDetailParameters(_documentProcessControl.SelectedRecordID, true);
			request.ResultHandler = new TaskResultHandler(HandleEventPatientDetail_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Patient Details window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenPatientSelector()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Patient Selector";
			request.RequestMode = RequestMode.Modal;
			// The selector receives this task's name and the document ID.
			request.Parameters = new SelectorParameters(TaskName, _dmsDocumentID);
			request.ResultHandler = new TaskResultHandler(HandleEventPatientSelector_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Select Patient window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenPaymentDetail()
		{
			GeneralParameters parameters = new GeneralParameters();
			// Opens the payment editor for the selected payment ID in editing mode.
			parameters.Add("PaymentID", _documentProcessControl.SelectedRecordID, true);
			parameters.Add("Editing", true);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Receive Payment New";
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleEventPaymentDetail_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Received Payment window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenPaymentSelector()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Payment Selector";
			request.RequestMode = RequestMode.Modal;
			// Payment search gets the Payment query domain, -1 and the document ID as text.
			request.Parameters = new SelectorParameters(PaymentSearchQueryDomain.Payment.ToString(), -1, _dmsDocumentID.ToString());
			request.ResultHandler = new TaskResultHandler(HandleEventPaymentSelector_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Select Payment window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenProviderDetail()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Provider Detail";
			request.RequestMode = RequestMode.Modal;
			request.Parameters = new SimpleDetailParameters(_documentProcessControl.SelectedRecordID, true);
			request.ResultHandler = new TaskResultHandler(HandleEventProviderDetail_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Provider Detail window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void OpenProviderSelector()
		{
			TaskRequest request = new TaskRequest();

			request.TaskName = "Provider Selector";
			request.RequestMode = RequestMode.Modal;
			// The provider selector is given an empty parameter set.
			request.Parameters = new GeneralParameters();
			request.ResultHandler = new TaskResultHandler(HandleEventProviderSelector_Result);

			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				Blocked = true;
				BlockReason = "Please close the Select Provider window first";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Detail handlers only unblock; the child's result is ignored and the selection is left as
		/// it was.
		/// </summary>
		private void HandleEventAppointmentDetail_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
		}

		private void HandleEventAppointmentSelector_Result(object sender, ResultEventArgs e)
		{
			// Unblocking comes first, so a cancelled or failed selection still leaves the task
			// usable. A null or unsuccessful result leaves the current record unchanged. On
			// success the record is set and focus moves to the page status list on the next
			// activation. A missing column throws and is routed to ExceptionHandler.
			try
			{
				Blocked = false;

				DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
				if (null == result || !result.Success)
				{
					return;
				}

				int appointmentID = Convert.ToInt32(result.DataRowView["AppointmentID"]);
				string patientName = Convert.ToString(result.DataRowView["PatientName"]);

				_documentProcessControl.SetSelectedRecord(appointmentID, patientName);
				_nextInputControl = InputControl.PageStatusTypeList;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
		}

		private void HandleEventEncounterDetail_Result(object sender, ResultEventArgs e)
		{
	
			Blocked = false;
		}

		private void HandleEventEncounterSelector_Result(object sender, ResultEventArgs e)
		{
			try
			{
				Blocked = false;

				DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
				if (null == result || !result.Success)
				{
					return;
				}

				int encounterID = Convert.ToInt32(result.DataRowView["EncounterID"]);

				// The encounter ID also serves as its display text; e.g. 1234 shows as "1234".
				_documentProcessControl.SetSelectedRecord(encounterID, encounterID.ToString());
				_nextInputControl = InputControl.PageStatusTypeList;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
		}

		private void HandleEventPatientDetail_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
		}
		
		private void HandleEventPatientSelector_Result(object sender, ResultEventArgs e)
		{
			try
			{
				Blocked = false;

				DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
				if (null == result || !result.Success)
				{
					return;
				}
				// These casts need the columns to hold exactly an int and a string; any other
				// value, DBNull included, throws and is caught below.
				_documentProcessControl.SetSelectedRecord((int) result.DataRowView["PatientID"], 
					(string) result.DataRowView["DisplayName"]);
				_nextInputControl = InputControl.PageStatusTypeList;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
		}

		private void HandleEventPaymentDetail_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
		}

		private void HandleEventPaymentSelector_Result(object sender, ResultEventArgs e)
		{
			try
			{
				Blocked = false;

				DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
				if (null == result || !result.Success)
				{
					return;
				}
				// The payment ID is used both as the key and as the display text.
				_documentProcessControl.SetSelectedRecord(Convert.ToInt32(result.DataRowView["PaymentID"]), 
					Convert.ToString(result.DataRowView["PaymentID"]));
				_nextInputControl = InputControl.PageStatusTypeList;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
		}

		private void HandleEventProviderDetail_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
		}

		private void HandleEventProviderSelector_Result(object sender, ResultEventArgs e)
		{
			try
			{
				Blocked = false;

				DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
				if (null == result || !result.Success)
				{
					return;
				}
				// The provider's key comes from the DoctorID column.
				_documentProcessControl.SetSelectedRecord(Convert.ToInt32(result.DataRowView["DoctorID"]), 
					Convert.ToString(result.DataRowView["DisplayName"]));
				_nextInputControl = InputControl.PageStatusTypeList;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
		}

		#endregion

		#region protected & private methods

		/// <summary>
		/// Optional keys that are absent leave their fields at 0 or null. An 'as' cast of the wrong
		/// type also yields null, so the constructor fetches the dataset, or activation downloads
		/// the files.
		/// </summary>
		protected void ReadParameters(GeneralParameters parameters)
		{
			if (parameters.ContainsKey(ParameterPracticeID))
			{
				_practiceID = (int) parameters[ParameterPracticeID];
			}

			// Must gaurantee the following parameter is available
			if (parameters.ContainsKey(ParameterDmsDocumentID))
			{
				_dmsDocumentID = (int) parameters[ParameterDmsDocumentID];
			}
			else
			{
				// Thrown out of the constructor, so the task is never built without a document ID.
				throw new ArgumentException("ParameterDmsDocumentID is required in GeneralParameters");
			}
			if (parameters.ContainsKey(ParameterDocumentDetailDataSet))
			{
				_documentDetailDataSet = parameters[ParameterDocumentDetailDataSet] as DataSet;
			}

			if (parameters.ContainsKey(ParameterDocumentPageFiles))
			{
				_documentPageFileInfo = parameters[ParameterDocumentPageFiles] as ArrayList;
			}
		}

		#region Loading and unloading document files
		/// <summary>
		/// Builds one download request per DocumentFileInfo row, each aimed at a fresh temp file
		/// path. It then hands the list to a modal Document Transfer task that fills those files,
		/// and blocks until that task reports back.
		/// </summary>
		protected void DownloadDocumentFiles()
		{
			DataRow documentRow = _documentDetailDataSet.Tables["Document"].Rows[0];

			string documentName = Convert.ToString(documentRow["DocumentName"]);

			// Initialize fileRequestInfo from the structure of the dataset
			DataTable filesDataTable = _documentDetailDataSet.Tables["DocumentFileInfo"];
			_documentPageFileInfo = new ArrayList();
			for (int i = 0; i < filesDataTable.Rows.Count; i++)
			{
				DataRow fileRow = filesDataTable.Rows[i];
				// The casts need the row values to be exactly int, Guid and decimal; the temp path
				// becomes the page's TargetFilePath used later for display and deletion.
				FileDownloadRequestInfo fileRequestInfo 
					= FileRequestInfo.CreateFileDownloadRequestInfo(_dmsDocumentID,
					(int) fileRow["DMSFileInfoID"],
					(Guid) fileRow["DMSFileInfoKey"],
					(decimal) fileRow["SizeInBytes"],
					ResourceLoader.GetTempFileName()); 
				_documentPageFileInfo.Add(fileRequestInfo);
			}

			// Handle Download
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("TransferMode", DocumentTransferMode.Download);
			parameters.Add("DocumentName", documentName, true);
			parameters.Add("DocumentInfoDataSet", _documentDetailDataSet);
			parameters.Add("FileRequestInfo", _documentPageFileInfo);

			TaskRequest request = new TaskRequest("Document Transfer");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler += new TaskResultHandler(HandleEventDocumentTransferTaskResult);


			bool taskLoaded = OnSwitchTo (request);
			if (taskLoaded)
			{
				// Send task to blocked state
				Blocked = true;
				BlockReason = "Please wait for the download to finish.";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Completes the download started in DownloadDocumentFiles.
		/// </summary>
		private void HandleEventDocumentTransferTaskResult(object sender, ResultEventArgs e)
		{
			// Unblock
			Blocked = false;

			// A null result leaves the task open with the control hidden and _result false.
			if (null != e.ResultObject)
			{
				_result = e.ResultObject.Success;

				if (_result)
				{
					InitDocProcessControlForDisplay();
				}
				else
				{
					// A failed transfer closes the task, so OnUnload reports false and deletes any
					// temp files.
					Close();
				}
			}
		}

		/// <summary>
		/// Reveals the control and, if there are pages, selects and checks the first one; focus on
		/// the list is applied at the next activation. With no pages the control is shown with
		/// nothing selected.
		/// </summary>
		private void InitDocProcessControlForDisplay()
		{
			_documentProcessControl.Visible = true;
			if (_documentProcessControl.PageListView.Items.Count > 0)
			{
				_documentProcessControl.PageListView.Focus();
				_documentProcessControl.PageListView.Items[0].Selected = true;
				_documentProcessControl.PageListView.Items[0].Checked = true;
				_nextInputControl = InputControl.PageListView;
			}
		}

		/// <summary>
		/// Linear search; resetting to null after each non-match means the method returns null, not
		/// the last item, when no ID matches.
		/// </summary>
		private FileDownloadRequestInfo GetFileRequestInfoByID(int dmsFileInfoID)
		{
			FileDownloadRequestInfo fileRequestInfo = null;
			foreach (FileDownloadRequestInfo info in _documentPageFileInfo)
			{
				fileRequestInfo = info;
				if (fileRequestInfo.DMSFileInfoID == dmsFileInfoID)
				{
					break;
				}
				fileRequestInfo = null;
			}
			return fileRequestInfo;
		}

		/// <summary>
		/// Removes every temp page file; each failure is ignored so one locked file does not stop
		/// the rest.
		/// </summary>
		private void DeleteDownloadedFiles()
		{
			FileDownloadRequestInfo fileInfo;
			foreach (FileDownloadRequestInfo fileRequestInfo in _documentPageFileInfo)
			{
				fileInfo = fileRequestInfo;

				try
				{
					File.Delete(fileInfo.TargetFilePath);
				}
				catch // cannot do anything better
				{}
			}
		}
		#endregion

		#region Saving Document Info
		/// <summary>
		/// Called only from the save handler; any exception from the update propagates there,
		/// before _result is set.
		/// </summary>
		private void SaveDocumentInfo()
		{
			// Save the entire document detail dataset back to SQL
			// It is important to call this method after a successful download otherwise it will overwrite the original existing information
			DMSClient dmsClient = new DMSClient();
			dmsClient.UpdateDocumentDetail(_documentDetailDataSet);
		}
		#endregion
		/// <summary>
		/// The previous image is disposed before it is replaced. If loading returns no information,
		/// the viewer is given a null image. Refresh then reapplies the initial scale factor.
		/// </summary>
		private void UpdatePageViewerImage(string imageFilePath)
		{
			if (null != _documentProcessControl.SelectedImage)
			{
				_documentProcessControl.SelectedImage.Dispose();
			}

			IRasterImage image = null;
			ImageInformation info = ZoomableImageBoxX.LoadImage(null, _codecs, imageFilePath);
			if (null != info)
			{
				image = info.Image;
			}

			_documentProcessControl.SelectedImage = image;
			_documentProcessControl.RefreshPageViewer();
			_documentProcessControl.AppliedInitialScaleFactor();
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// If saving throws, Close is never reached, so the task stays open and _result keeps its
		/// earlier value.
		/// </summary>
		private void HandleEventDocumentProcessControl_OnSaveTask(object sender, EventArgs e)
		{
			SaveDocumentInfo();
			_result = true;
			Close();
		}

		/// <summary>
		/// Only the first selected item is shown; with no selection nothing changes.
		/// </summary>
		private void HandleEventDocumentProcessControl_OnPageSelectionChanged(object sender, EventArgs e)
		{
			ListViewItem item = null;
			if (_documentProcessControl.PageListView.SelectedItems.Count > 0)
			{
				item = _documentProcessControl.PageListView.SelectedItems[0];
			}
			if (null != item)
			{
				// The page's DMSFileInfoID is read from the third subitem's text and matched
				// against the download list to find its temp file.
				int dmsFileInfoID = Convert.ToInt32(item.SubItems[2].Text);
				FileDownloadRequestInfo fileInfo = GetFileRequestInfoByID(dmsFileInfoID);
				UpdatePageViewerImage(fileInfo.TargetFilePath);
			}
		}

		private void HandleEventDocumentProcessControl_OnSelectorInvoked(object sender, EventArgs e)
		{
			// Record type IDs map to selectors: 1 patient, 2 encounter, 3 appointment, 5 payment,
			// 6 provider; any other value opens nothing.
			int datasetTableID = _documentProcessControl.SelectedRecordTypeID;
			if (2 == datasetTableID)
			{
				OpenEncounterSelector();
			}
			else if (1 == datasetTableID)
			{
				OpenPatientSelector();
			}
			else if (5 == datasetTableID)
			{
				OpenPaymentSelector();
			}
			else if (3 == datasetTableID)
			{
				OpenAppointmentSelector();
			}
			else if (6 == datasetTableID)
			{
				OpenProviderSelector();
			}
		}

		/// <summary>
		/// Cancelling closes without saving and reports false.
		/// </summary>
		private void HandleEventDocumentProcessControl_OnCancelTask(object sender, EventArgs e)
		{
			_result = false;
			Close();
		}
		
		private void HandleEventDocumentProcessControl_OnRecordDetailInvoked(object sender, EventArgs e)
		{
			// Uses the same type ID mapping as the selector handler, but opens detail tasks for
			// the selected record ID.
			int datasetTableID = _documentProcessControl.SelectedRecordTypeID;
			if (2 == datasetTableID)
			{
				OpenEncounterDetail();
			}
			else if (1 == datasetTableID)
			{
				OpenPatientDetail();
			}
			else if (5 == datasetTableID)
			{
				OpenPaymentDetail();
			}
			else if (3 == datasetTableID)
			{
				OpenAppointmentDetail();
			}
			else if (6 == datasetTableID)
			{
				OpenProviderDetail();
			}
		}
		#endregion
	}
}
