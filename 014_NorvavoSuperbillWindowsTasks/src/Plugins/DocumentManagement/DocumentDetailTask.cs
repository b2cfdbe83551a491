/*
 * Drives the document detail screen, which uploads a new document or edits an existing one in the
 * document management server. The constructor parses the task parameters first, because they
 * decide the mode, IDs and record type. It then loads the document data set (a blank one for Add),
 * loads the lookup views from the general broker and binds all of them to the detail control. On
 * save it checks the file's extension and content, runs the workers' comp claim checks and then
 * the form checks. It then starts a shared Document Transfer task when a file must be uploaded, or
 * updates the details directly. The result is reported to the caller when the task unloads.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controllers;
using Microsoft.Win32;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	[SoftwareFeatureRestriction(SoftwareFeature.Document)]
	[TaskName("Document Detail")]
	[HelpTopicId("3", HelpTopicIdType.Task)]
	[HelpTopicId("140", HelpTopicIdType.Context)]
	public class DocumentDetailTask : GenericDetailTaskController
	{
		#region Members

		/// <summary>
		/// The control built in the constructor, also assigned to the base _control; every value
		/// the user enters is read back from it.
		/// </summary>
		private DocumentDetailControl _detail;
		/// <summary>
		/// Client used to load the document detail, update it and list a record's documents.
		/// </summary>
		private DMSClient _dms;
		private int _practiceID;

		/// <summary>
		/// Taken from the required EditMode parameter; it picks the load path in GetDocumentDetail,
		/// the window title and the branch taken on save.
		/// </summary>
		private DocumentDetailEditMode _mode;
		/// <summary>
		/// Can stay true only in Edit mode for a TransactionId record, because HandleParameters
		/// clears it for any other record type.
		/// </summary>
		private bool _attachToEncounter;
		private DocumentDetailAddMode _addMode;

		/// <summary>
		/// Holds the enum's zero value when no RecordType parameter is passed.
		/// </summary>
		public DMSRecordType _recordType;
		private int _recordId;
		/// <summary>
		/// The whole data set is edited in place through the views below and then handed either to
		/// the transfer task or to UpdateDocumentDetail.
		/// </summary>
		private DataSet _documentDataSet;
		private DataView _documentView;
		private DataView _documentInfoView;

		private DataView _documentLabelTypesView;
		private DataView _documentStatusTypesView;
		private DataView _electronicDocumentTypesView;

		private int _dmsDocumentId;
		/// <summary>
		/// Reported to the caller on unload; it is set true only after a successful direct update
		/// or transfer, and false on cancel.
		/// </summary>
		private bool _result;

		private SecurityPermissions _editPermissions;

		/// <summary>
		/// Size limit in bytes, compared directly with FileInfo.Length.
		/// </summary>
		private long _maxFileSize;

		#endregion

		#region Public Properties

		/// <summary>
		/// Determines whether or not the file name has changed
		/// </summary>
		private bool FileChanged
		{
			get
			{
				// Convert.ToString turns DBNull into an empty string, so a new document counts as
				// changed once any path is entered; the comparison is case-sensitive.
				var originalName = Convert.ToString(_documentInfoView[0].Row["OriginalFilename"]);

				if(originalName != _detail.FilePath)
					return true;
				else
					return false;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// .ctor
		/// </summary>
		public DocumentDetailTask(GeneralParameters parameters)
		{
			// Must run first: the control needs _editPermissions, and GetDocumentDetail depends on
			// _mode, _dmsDocumentId, _recordType and _recordId.
			HandleParameters(parameters);
			_control = _detail = new DocumentDetailControl(_editPermissions);

			// Only encounter (TransactionId) records may show the attach-to-encounter state.
			if(_recordType == DMSRecordType.TransactionId)
				_detail.AttachToEncounter = _attachToEncounter;
			else
				_detail.AttachToEncounter = false;

			_detail.EditMode = _mode;

			// If work comp is not enbled don't show the claim process check box
			if(Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled == false)
			{
				_detail.ClaimProcessingPanel = false;
			}		

			_dms = new DMSClient();

			_detail.Save += Event_Detail_Save;

			// Ctrl+S is routed to the same handler as the Save button.
			RegisterShortcut(new ShortcutEntry(Event_Detail_Save, Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));

			_detail.Cancel += Event_Detail_Cancel;

			// Loaded before the views below, which take its Document and DocumentFileInfo tables.
			_documentDataSet = GetDocumentDetail();

			_documentLabelTypesView = GetDocumentLabelData();
			_electronicDocumentTypesView = GetElectronicDocumentTypeData();
			_documentStatusTypesView = GetDocumentStatusData();

			_documentView = _documentDataSet.Tables["Document"].DefaultView;
			_documentInfoView = _documentDataSet.Tables["DocumentFileInfo"].DefaultView;

			// New DataViews over the lookup tables start with no filter, so the filter set further
			// down applies only to the control's views.
			_detail.DocumentLabelTypes = new DataView(_documentLabelTypesView.Table);
			_detail.ElectronicDocumentTypes = new DataView(_electronicDocumentTypesView.Table);
			_detail.DocumentStatusTypes = _documentStatusTypesView;
			_detail.DocumentInfo = _documentInfoView;
			_detail.Document = _documentView;

			var filterString = "Visible = 1";
			/*
			 * If Document is not going as a new document
			 *  Then It could have a label that is set to visible = 0 and we need to also show this as an option in the combo
			 */
			if(!_detail.Document.Table.Rows[0]["DMSDocumentID"].Equals(-1) && _detail.Document[0]["DocumentLabelTypeID"] != DBNull.Value)
			{
				// Example: an existing document whose label 7 is hidden gets the filter "Visible =
				// 1 OR DocumentLabelTypeID = 7", so its current label still shows in the combo.
				filterString = filterString + " OR DocumentLabelTypeID = " + _detail.Document[0]["DocumentLabelTypeID"];
			}

			_detail.DocumentLabelTypes.RowFilter = filterString;

			// The unboxing cast needs this column to hold an Int64 value.
			_maxFileSize = (long) _documentDataSet.Tables["DocumentMaxSize"].Rows[0]["MaxFileSize"];

			// Add mode opens with _editing false; Edit mode uses a different title depending on
			// whether the document is being reviewed for an encounter.
			if(_mode == DocumentDetailEditMode.Add)
			{
				_editing = false;
				SetTitle("Upload Document");
			}
			else if( _mode == DocumentDetailEditMode.Edit && _attachToEncounter == false )
			{
				_editing = true;
				SetTitle(string.Format("Edit Uploaded Document - {0} ({1})", _documentView[0]["DocumentName"].ToString(), _documentView[0]["DMSDocumentID"].ToString()));
			}
			else if(_mode == DocumentDetailEditMode.Edit && _attachToEncounter)
			{
				_editing = true;
				SetTitle(string.Format("Review Attached Document - {0} ({1})", _documentView[0]["DocumentName"].ToString(), _documentView[0]["DMSDocumentID"].ToString()));
			}
		}

		private void HandleParameters(GeneralParameters parameters)
		{
			/*****************************
			 * This section checks to see that all required parameters are passed ie: DMSDocumentid, EditMode, Security Permissions, Practice ID.
			 */
			if(!parameters.ContainsKey("EditMode"))
				throw new ArgumentException(RequiredParameterMissing, "EditMode");

			// Unboxing casts like this one need each parameter to be stored as exactly the target
			// type.
			_mode = (DocumentDetailEditMode) parameters["EditMode"];

			if(!parameters.ContainsKey("PracticeID"))
				throw new ArgumentException(RequiredParameterMissing, "PracticeID");

			_practiceID = (int) parameters["PracticeID"];


			if(!parameters.ContainsKey("EditPermissions"))
				throw new ArgumentException(RequiredParameterMissing, "EditPermissions");

			_editPermissions = (SecurityPermissions) parameters["EditPermissions"];

			// Optional here; the Add/AttachingDocument branch below makes RecordType and RecordId
			// required.
			if(parameters.ContainsKey("RecordType"))
				_recordType = (DMSRecordType) parameters["RecordType"];

			if(parameters.ContainsKey("RecordId"))
				_recordId = (int) parameters["RecordId"];
			/***********************
			 * End of Required parameters validation
			 */

			switch(_mode)
			{
				case DocumentDetailEditMode.Add:

					if(!parameters.ContainsKey("AddMode"))
						throw new ArgumentException(RequiredParameterMissing, "AddMode");

					_addMode = (DocumentDetailAddMode) parameters["AddMode"];

					if(_addMode == DocumentDetailAddMode.AttachingDocument)
					{
						// Attaching needs the record to link to, because HandleNewDocument adds an
						// association row from _recordType and _recordId.
						if(!parameters.ContainsKey("RecordType") || !parameters.ContainsKey("RecordId") || !parameters.ContainsKey("EditPermissions"))
							throw new ArgumentException(string.Format("Parameters {0}, {1}, and {2} are required for editing", "RecordType", "RecordId", "EditPermissions"));

						_recordType = (DMSRecordType) parameters["RecordType"];
						_recordId = (int) parameters["RecordId"];
						_editPermissions = (SecurityPermissions) parameters["EditPermissions"];

					}
					break;

				case DocumentDetailEditMode.Edit:
					if(!parameters.ContainsKey("DMSDocumentId"))
						throw new ArgumentException(RequiredParameterMissing, "DMSDocumentId");

					_dmsDocumentId = (int) parameters["DMSDocumentId"];

					// Convert.ToBoolean accepts a bool or a "True"/"False" string.
					if(parameters.ContainsKey("AttachToEncounter"))
						_attachToEncounter = Convert.ToBoolean(parameters["AttachToEncounter"]);

					if(parameters.ContainsKey("RecordType"))
						_recordType = (DMSRecordType)parameters["RecordType"];

					// Example: RecordType PaymentId with AttachToEncounter true ends with
					// _attachToEncounter false.
					if(_recordType != DMSRecordType.TransactionId)
						_attachToEncounter = false;

					if(parameters.ContainsKey("RecordId"))
						_recordId = Convert.ToInt32(parameters["RecordId"]);

					break;
				default:
					// Any other mode skips the mode-specific checks; GetDocumentDetail then
					// returns null for it.
					return;
			}
		}

		#endregion

		#region Callback Events

		/// <summary>
		/// On Unload.
		/// </summary>
		protected override void OnUnload()
		{
			// The result goes out before the base unload, so a screen closed without saving
			// reports false.
			OnResult(new ResultObject(_result));

			base.OnUnload();
		}

		/// <summary>
		/// Start the DocumentTransfer Task
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="documentName"></param>
		/// <param name="documentInfo"></param>
		/// <param name="fileRequestInfo"></param>
		private void StartDocumentTransferTask(DocumentTransferMode mode, string documentName, DataSet documentInfo, ICollection fileRequestInfo)
		{
			var parameters = new GeneralParameters();
			parameters.Add("TransferMode", mode);
			parameters.Add("DocumentName", documentName, true);
			parameters.Add("DocumentInfoDataSet", documentInfo);
			parameters.Add("FileRequestInfo", fileRequestInfo);

			var request = new TaskRequest("Document Transfer");
			request.RequestMode = RequestMode.Shared;
			request.Parameters = parameters;

			request.ResultHandler += Event_DocumentTransferTask_Result;
			// OnSwitchTo reports whether the transfer task started; only then is this task
			// blocked, and Event_DocumentTransferTask_Result unblocks it.
			var success = OnSwitchTo(request);

			if(success)
			{
				Blocked = true;
				BlockReason = "Please wait for the upload to finish.";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Check that the file the user is about to upload exists and is valid.
		/// </summary>
		private bool CheckFile()
		{
			//Check that file exists.
			if(!File.Exists(_detail.FilePath))
			{
				_detail.ErrorMessage = string.Format(FileNotExistError, _detail.FilePath); ;
				_detail.DisplayMessage = true;
				return false;
			}

			var fileinfo = new FileInfo(_detail.FilePath);
			FileStream fs = null;

			//Check that file is not busy.
			try
			{
				// The file is opened for reading and closed at once; an IOException, such as a
				// lock held by another program, is reported as busy. Other exception types are not
				// caught here.
				using(fs = fileinfo.OpenRead())
					fs.Close();
			}
			catch(IOException)
			{
				_detail.ErrorMessage = FileBusyError;
				_detail.DisplayMessage = true;
				return false;
			}

			return true;
		}

		private bool CheckFileSize()
		{
			var fileinfo = new FileInfo(_detail.FilePath);
			if(fileinfo.Length > _maxFileSize)
			{
				// Converts bytes to MB for the message; for example, 3145728 bytes gives 3, shown
				// as "3 MB" by the "#.##" format.
				var fileSizeMB = ((decimal) _maxFileSize/1024)/1024;
				_detail.ErrorMessage = string.Format(FileSizeError, fileSizeMB.ToString("#.##") + " MB");
				_detail.DisplayMessage = true;
				return false;
			}

			return true;
		}

		private bool ValidateData()
		{
			// Clears any earlier message so that a passing check leaves no stale error on screen.
			_detail.ErrorMessage = "";
			_detail.DisplayMessage = false;

			if(_documentView[0]["DocumentLabelTypeID"] == DBNull.Value)
			{
				_detail.ErrorMessage = DocumentLabelError;
				_detail.DisplayMessage = true;
				return false;
			}

			// In Edit mode with an unchanged path nothing will be uploaded, so the file checks are
			// skipped; Add mode always checks the file.
			if(!FileChanged && _mode != DocumentDetailEditMode.Add)
				return true;

			// A non-empty path must point to an existing, unlocked file no larger than
			// _maxFileSize; an empty path is an error.
			if(_detail.FilePath != "")
			{
				if(!CheckFile() || !CheckFileSize())
					return false;
				else
					return true;
			}
			else
			{
				_detail.ErrorMessage = FileNameBlankError;
				_detail.DisplayMessage = true;
				return false;
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Document Transfer task result.
		/// </summary>
		private void Event_DocumentTransferTask_Result(object sender, ResultEventArgs e)
		{
			// Unblocks whatever the outcome; a null result leaves _result unchanged and the screen
			// open.
			Blocked = false;

			if(e.ResultObject == null)
				return;

			_result = e.ResultObject.Success;

			// Only a successful transfer closes the screen; after a failure the user can try
			// again.
			if(_result)
				Close();
		}

		private void HandleNewDocument(DataSet data)
		{
			// Fills the blank data set returned for ID -1 with one Document row and one
			// DocumentFileInfo row, using fixed starting values for status, electronic type, claim
			// flag and document type.
			var documentTable = data.Tables["Document"];
			var documentRow = documentTable.NewRow();
			documentRow["PracticeID"] = _practiceID;
			documentRow["DocumentName"] = "";
			documentRow["DocumentStatusTypeID"] = (int) DocumentStatusType.AttachedUploadFailed;
			documentRow["ElectronicDocumentType"] = "OZ";
			documentRow["IncludeWithClaim"] = false;
			documentRow["DocumentTypeID"] = (int) DMSDocumentType.Patient;
			documentTable.Rows.Add(documentRow);

			documentTable = data.Tables["DocumentFileInfo"];
			// Adds the same Type column that the Edit path adds, so the control binds to the same
			// columns in both modes.
			documentTable.Columns.Add("Type", typeof(string));
			var documentFileInfoRow = documentTable.NewRow();
			// This method never sets DMSDocumentID on the document row, so the value read here is
			// whatever the table gave the new row; the cast needs it to be non-null.
			documentFileInfoRow["DMSDocumentID"] = (int) documentRow["DMSDocumentID"];
			documentFileInfoRow["PageStatusTypeID"] = (int) PageStatusType.Active;
			documentFileInfoRow["SortOrder"] = 1;
			documentFileInfoRow["Type"] = "New Document";
			documentTable.Rows.Add(documentFileInfoRow);

			// The association row is added only when the document is being attached to a record.
			if(_addMode == DocumentDetailAddMode.AttachingDocument)
			{
				documentTable = data.Tables["DocumentToRecordAssociation"];
				documentFileInfoRow = documentTable.NewRow();
				documentFileInfoRow["DMSDocumentID"] = (int) documentRow["DMSDocumentID"];
				documentFileInfoRow["RecordTypeID"] = (int) _recordType;
				documentFileInfoRow["RecordID"] = _recordId;
				documentTable.Rows.Add(documentFileInfoRow);
			}
		}

		/// <summary>
		/// Gets the Document Detail for the specified DMSDocumentID
		/// </summary>
		/// <returns>A Full Dataset with all the info for the Document</returns>
		private DataSet GetDocumentDetail()
		{
			try
			{
				// The wait cursor is restored in finally, even when the load fails.
				Cursor.Current = Cursors.WaitCursor;
				DataSet documentDetail = null;
				if(_mode == DocumentDetailEditMode.Add)
				{
					// ID -1 requests an empty detail structure for a new document.
					documentDetail = _dms.GetDocumentDetail(-1);
					HandleNewDocument(documentDetail);
					return documentDetail;
				}
				else if(_mode == DocumentDetailEditMode.Edit)
				{
					documentDetail = _dms.GetDocumentDetail(_dmsDocumentId);
					// Each file row gets a readable type name from its extension through
					// GetFileType.
					documentDetail.Tables["DocumentFileInfo"].Columns.Add("Type", typeof(string));
					foreach(DataRow row in documentDetail.Tables["DocumentFileInfo"].Rows)
					{
						row["Type"] = GetFileType(row["Ext"].ToString());
					}

					// Links the document to the record the screen was opened from, unless that
					// link already exists.
					if(_recordType == DMSRecordType.TransactionId)
					{
						AttachDocumentToEncounter(documentDetail);
					}
					else if(_recordType == DMSRecordType.PaymentId)
					{
						AttachDocumentToPayment(documentDetail);
					}
					else if(_recordType == DMSRecordType.PatientId)
					{
						AttachDocumentToPatient(documentDetail);
					}

					return documentDetail;
				}

				return documentDetail;
			}
			catch(Exception ex)
			{
				// On any exception the error is handled and the method returns null.
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return null;
		}

		/// <summary>
		/// Gets the Label Data
		/// </summary>
		/// <returns>DataView with Label Type Data</returns>
		public static DataView GetDocumentLabelData()
		{
			// Shared by other code as a static helper; returns null after reporting a failed
			// response or an exception.
			DataView labelData = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				QueryServiceResponse response = broker.GetDocumentLabelTypes();
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				labelData = response.Data.Tables["DOCUMENTLABELTYPES"].DefaultView;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// The returned view shows only visible labels; the constructor builds its own
			// unfiltered view over the same table.
			labelData.RowFilter = "Visible = 1";
			return labelData;
		}

		public static DataView GetElectronicDocumentTypeData()
		{
			DataView electronicDocumentTypeData = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				QueryServiceResponse response = broker.GetElectronicDocumentTypes();
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				//Build Dataview for display member.
				var electronicDocumentTypesTable = response.Data.Tables["ELECTRONICDOCUMENTTYPES"];

				// The column is added only if missing; every row's DisplayMember is then rebuilt,
				// for example CODE "AB" with DEFINITION "Xray" gives "AB - Xray".
				if(electronicDocumentTypesTable.Columns["DisplayMember"] == null)
				{
					var displayMemberColumn = new DataColumn("DisplayMember", typeof(string));
					electronicDocumentTypesTable.Columns.Add(displayMemberColumn);
				}

				foreach(DataRow row in electronicDocumentTypesTable.Rows)
				{
					row["DisplayMember"] = string.Format("{0} - {1}", row["CODE"], row["DEFINITION"]);
				}

				electronicDocumentTypeData = response.Data.Tables["ELECTRONICDOCUMENTTYPES"].DefaultView;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return electronicDocumentTypeData;
		}

		private DataView GetDocumentStatusData()
		{
			DataView documentStatusData = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				QueryServiceResponse response = broker.GetDocumentStatusTypes();
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				documentStatusData = response.Data.Tables["DOCUMENTSTATUSTYPES"].DefaultView;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return documentStatusData;
		}

		private string GetFileType(string fileExtension)
		{
			var result = "";

			// Follows the Windows file-association lookup: the default value of HKCR\.ext gives a
			// class name, and that class key's default value gives the description. Ext is stored
			// without the dot.
			var key = Registry.ClassesRoot.OpenSubKey("." + fileExtension);
			if(key != null)
				result = (string) key.GetValue("", "");

			// Fallback when no class is registered: "pdf" becomes "PDF File", and an empty
			// extension gives just "File".
			if(result == "")
			{
				//Couldn't find type from registry so return generic file.  If no file extension was available then
				//do not return an extension.
				if(fileExtension.Length > 0)
					return fileExtension.ToUpper() + " File";
				return "File";
			}

			// Second step: the class key's default value holds the readable description shown in
			// the Type column.
			key = Registry.ClassesRoot.OpenSubKey(result);
			if(key != null)
				result = (string) key.GetValue("", "");

			if(result == "")
			{
				//Couldn't find type from registry so return generic file.  If no file extension was available then
				//do not return an extension.
				if(fileExtension.Length > 0)
					return fileExtension.ToUpper() + " File";
				return "File";
			}

			return result;
		}

		private void Event_Detail_Cancel(object sender, EventArgs e)
		{
			_result = false;
			Close();
		}

		private void Event_DocumentDetail_Result(object sender, ResultEventArgs args)
		{
			// On success the selected document ID is read from a HashtableResultObject; the cast
			// requires that result type.
			if(args.ResultObject.Success)
			{
				_dmsDocumentId = (int) ((HashtableResultObject) args.ResultObject).Hashtable["SelectedDMSDocumentID"];
			}
		}

		private void AttachDocumentToEncounter(DataSet documentDataSet)
		{
			DataTable docs = documentDataSet.Tables["DocumentToRecordAssociation"];
			// Looks for an existing association row with this fixed record type code and the same
			// document and record IDs; if one exists, nothing is added.
			var file = docs.Select(String.Format("RecordTypeID = 2 AND DMSDocumentID = {0} AND RecordID = {1}", _dmsDocumentId, _recordId));

			if(file.Length != 0)
				return;

			var newRow = docs.NewRow();
			newRow["DMSDocumentID"] = _dmsDocumentId;
			// The enum value is stored as this row's RecordTypeID.
			newRow["RecordTypeID"] = DMSRecordType.TransactionId;
			newRow["RecordID"] = _recordId;
			docs.Rows.Add(newRow);
		}

		private void AttachDocumentToPayment(DataSet documentDataSet)
		{
			DataTable docs = documentDataSet.Tables["DocumentToRecordAssociation"];
			// Same duplicate check as the encounter case, for this record type code.
			var file = docs.Select(String.Format("RecordTypeID = 5 AND DMSDocumentID = {0} AND RecordID = {1}", _dmsDocumentId, _recordId));

			if(file.Length != 0)
				return;

			var newRow = docs.NewRow();
			newRow["DMSDocumentID"] = _dmsDocumentId;
			newRow["RecordTypeID"] = DMSRecordType.PaymentId;
			newRow["RecordID"] = _recordId;
			docs.Rows.Add(newRow);
		}

		private void AttachDocumentToPatient(DataSet documentDataSet)
		{
			DataTable docs = documentDataSet.Tables["DocumentToRecordAssociation"];
			// Same duplicate check as the encounter case, for this record type code.
			var file = docs.Select(String.Format("RecordTypeID = 8 AND DMSDocumentID = {0} AND RecordID = {1}", _dmsDocumentId, _recordId));

			if(file.Length != 0)
				return;

			var newRow = docs.NewRow();
			newRow["DMSDocumentID"] = _dmsDocumentId;
			newRow["RecordTypeID"] = DMSRecordType.PatientId;
			newRow["RecordID"] = _recordId;
			docs.Rows.Add(newRow);
		}

		private void Event_Detail_Save(object sender, EventArgs e)
		{
			var filePath = _detail.FilePath;
			// Verify if restricted file extension.
			if(VerifyIfRestrictedExtension(filePath))
			{
				_detail.ErrorMessage = FileRestrictedExtension;
				_detail.DisplayMessage = true;
				return;
			}

			// Claim-processing checks run only when the workers' comp feature is on and the box is
			// checked. The format is always checked; payer support and the 10-document limit are
			// checked only for encounter records. Each failed check shows its own message box and
			// ends the save.
			if(EncountersArea.WorkersCompFeatureEnabled && _detail._detailControl.claimProcessingPanelCheckBox.Checked)
			{
				var formatValid = ValidateFileFormat();
				if(!formatValid)
					return;

				if(_recordType == DMSRecordType.TransactionId && !ValidateIsPayerSupportAttachedDocument())
					return;

				if(_recordType == DMSRecordType.TransactionId && ValidateDocumentsCount())
					return;
			}

			// Called before ValidateData, which reads DocumentLabelTypeID from the document view.
			_detail.SaveDocumentDetail();

			//Validate User's Input
			if(!ValidateData())
				return;

			//Get the First DocumentFileInfo Because there is only One at this point.
			var docInfoRow = _documentInfoView[0];
			// Only the first DocumentFileInfo row is sent, so exactly one file is uploaded per
			// save.
			var filesToUpload = new ArrayList(); //To hold the FileUploadRequestInfo.

			//If the Mode is New then we need to create the document and upload the file.
			if(_mode == DocumentDetailEditMode.Add)
			{
				//Send dmsDocumentId and fileInfoId with -1 because this is a new document.
				var fileUploadInfo = FileRequestInfo.CreateFileUploadRequestInfo((int) docInfoRow["DMSDocumentID"], (int) docInfoRow["DMSFileInfoID"], null, _detail.FilePath);
				filesToUpload.Add(fileUploadInfo);

				//Send the documentDataset since it is needed to Save the Document information.
				StartDocumentTransferTask(DocumentTransferMode.UploadNewDocument, _detail.DocumentName, _documentDataSet, filesToUpload);

				return;
			}

			if(_mode == DocumentDetailEditMode.Edit)
			{
				//In Edit Mode we need to check if the file changed, this is the only scenario we need to call the DocumentTransferTask
				//otherwise we just UpdateDocumentDetails
				if(FileChanged)
				{
					// Re-uploads over the existing document and file-info IDs with the new path.
					var fileUploadInfo = FileRequestInfo.CreateFileUploadRequestInfo((int) docInfoRow["DMSDocumentID"], (int) docInfoRow["DMSFileInfoID"], null, filePath);
					filesToUpload.Add(fileUploadInfo);

					StartDocumentTransferTask(DocumentTransferMode.UploadExistingDocument, _detail.DocumentName, _documentDataSet, filesToUpload);
					return;
				}

				// With no file change the data set is updated directly: success closes with a true
				// result; failure shows an error and keeps the screen open.
				var result = _dms.UpdateDocumentDetail(_documentDataSet);
				if(result)
				{
					_result = true;
					Close();
					return;
				}

				_detail.ErrorMessage = FileUpdateError;
				_detail.DisplayMessage = true;
			}
		}

		private bool VerifyIfRestrictedExtension(string filePath)
		{
			// A missing file returns false here, and ValidateData reports it later.
			if(!File.Exists(filePath))
				return false;

			string fileExtension = System.IO.Path.GetExtension(filePath);
			var list = PMClientSection.CurrentConfiguration.UploadDocument.RestrictedExtensions.OfType<UploadDocumentRestrictedElement>();
			// The extension is matched exactly, dot included, against the configured restricted
			// list; a case difference does not match.
			var isBlackList = list.Any(a => a.Extension == fileExtension);

			if(!isBlackList)
			{
				using(var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				{
					// Files with an unlisted extension are still checked by content, using the
					// signatures configured on the .exe and .html entries.
					var isExeFile = IsExecutableFile(fs, list.First(a => a.Extension == ".exe").Signature);
					// Rewinds the stream so the HTML check reads from the start of the file.
					fs.Seek(0, SeekOrigin.Begin);

					return isExeFile || IsHtmlFile(fs, list.First(a => a.Extension == ".html").Signature);
				}
			}

			return isBlackList;
		}

		private bool IsExecutableFile(FileStream fileStream, string signature)
		{
			var data = new byte[2];
			fileStream.Read(data, 0, 2);

			// BitConverter.ToString gives hyphen-separated uppercase hex, so bytes 0x0A,0x1B
			// become "0A-1B"; the file's first two bytes are compared with the configured
			// signature in that form.
			return BitConverter.ToString(data).Equals(signature);
		}

		private bool IsHtmlFile(FileStream fileStream, string signature)
		{
			// Reads the whole file into memory and searches its hex text for the signature
			// anywhere in the file.
			var lenght = fileStream.Length;
			var data = new byte[lenght];
			fileStream.Read(data, 0, (int)lenght);

			return BitConverter.ToString(data).Contains(signature);
		}

		private bool ValidateFileFormat()
		{
			var fileExtention = Path.GetExtension(_detail.FilePath);
			// Only .pdf and .tiff pass, compared without regard to case; for example, "scan.PDF"
			// is accepted.
			if(string.Equals(fileExtention, ".pdf", StringComparison.OrdinalIgnoreCase) || string.Equals(fileExtention, ".tiff", StringComparison.OrdinalIgnoreCase))
				return true;

			string practiceName = string.Empty;
			practiceName = GetPracticeName(_practiceID);

			var message = "Sorry, supporting documents for electronic claims must be in .PDF or .TIFF format. Please upload the appropriate file type.";
			// The caption combines practice name, customer ID and application name; the same
			// caption is used by the other claim checks.
			MessageBox.Show(message, practiceName + " ID: " + SystemSettingsController.CustomerId + " - " + AppearanceManager.Strings["application.name"], MessageBoxButtons.OK);

			return false;
		}

		private bool ValidateIsPayerSupportAttachedDocument()
		{
			// Reads a static flag on EncounterDetailControl rather than asking the server.
			var isPayerSupportAttachedDocuments = EncounterDetailControl.isPayerSupportAttachedDocuments;
			if(isPayerSupportAttachedDocuments == true)
				return true;

			string practiceName = string.Empty;
			practiceName = GetPracticeName(_practiceID);

			var message = "The payer connection for the selected primary insurance does \n not support including documents with claims. This claim will be \n rejected if submitted electronically. Continue anyway?";
			var result = MessageBox.Show(message, practiceName + " ID: " + SystemSettingsController.CustomerId + " - " + AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo);

			// Answering Yes lets the save go on even though the payer does not support attached
			// documents.
			if(result != DialogResult.Yes)
				return false;

			return true;
		}

		private bool ValidateDocumentsCount()
		{
			var documentList = _dms.GetDocumentList(_recordType, _recordId);
			var documentListTable = documentList.Tables["DocumentList"];
			// Counts this record's documents that are already marked to go with the claim.
			var count = documentListTable.Select("IncludeWithClaim = True").Length;

			// Returns true when the limit is reached, and the caller treats true as a reason to
			// stop; for example, 10 documents blocks the save and 9 allows it.
			if(count >= 10)
			{
				string practiceName = string.Empty;
				practiceName = GetPracticeName(_practiceID);

				MessageBox.Show(ValidateDocumentCountMessage, practiceName + " ID: " + SystemSettingsController.CustomerId + " - " + AppearanceManager.Strings["application.name"], MessageBoxButtons.OK);

				return true;
			}

			return false;
		}

		private string GetPracticeName(int practiceId)
		{
			var broker = BrokerFactory.GetPracticeBroker();
			var response = broker.GetPracticeAbridgedDetail(practiceId);

			if(response.Success)
			{
				// Takes the Name from the first PRACTICE row; after a failed response the error is
				// reported and an empty name is returned, so the caption starts with " ID:".
				var result = response.Data.Tables["PRACTICE"].Rows[0]["Name"];
				return result.ToString();
			}

			ExceptionHandler.HandleServiceResponseError(response, "", false);

			return string.Empty;
		}

		#endregion

		#region Constants

		private const string RequiredParameterMissing = "Sorry, the system cannot show this screen because a required parameter is missing.";
		/// <summary>
		/// {0} is filled with the entered file path.
		/// </summary>
		private const string FileNotExistError = "Sorry, {0} is not a valid file name.  Please enter a valid file name or click the File button to attach a file.";
		private const string FileBusyError = "Sorry, the file you selected cannot be uploaded because it is currently in use by another program.";
		private const string FileUpdateError = "Sorry, there was an error when updating the document.";
		/// <summary>
		/// {0} is filled with the limit in MB from CheckFileSize.
		/// </summary>
		private const string FileSizeError = "Sorry, the file you selected cannot be uploaded because it is bigger than the max size of {0}.";
		private const string FileNameBlankError = "Sorry, the file name cannot be blank.  Please enter a valid file name or click the File button to attach a file.";
		private const string DocumentLabelError = "Sorry, you need to select a Document Label.";
		private const string ValidateDocumentCountMessage = "A maximum of 10 documents can be attached to this claim.";
		private const string FileRestrictedExtension = "Invalid file type. Document upload does not support exe or HTML formats.";

		#endregion
	}
}
