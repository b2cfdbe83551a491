/*
 * Lists, opens, saves, deletes, scans and attaches documents for one record (a record type plus
 * record ID) and drives a DocumentManagementControl. Each button event on the control starts a
 * named task request through OnSwitchTo: detail, browse, scan, scan detail or transfer. When a
 * request succeeds, its result handler reloads the list from DMSClient. Opening a single-file
 * document downloads it into a fresh temp folder and records the path in two tables: one keyed by
 * path, one keyed by the file's DMSFileInfoKey. When an opened copy is modified, the user is asked
 * whether to upload it, and the upload result moves every open copy of that file onto the new key.
 * Saving a scan downloads each page to a temp file and merges the pages into one multipage TIFF.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Data.Records;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Microsoft.Win32;
using System.IO;
using Leadtools.Codecs;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// Holds the state for one record's document list: the record identity, the current list view,
    /// the temp copies of opened files and the queued uploads. Each public entry point either
    /// reloads that list or starts a task whose result reloads it.
    /// </summary>
    [SoftwareFeatureRestriction(SoftwareFeature.DocumentManagement)]
    public class DocumentContainerPlugin : GenericTaskPluginController
    {
        /// <summary>
        /// The {0} placeholder is filled with SelectedFileName, which is empty when no row is
        /// current.
        /// </summary>
        private const string DeleteConfirmation = "Are you sure you want to delete the file {0}?";
        /// <summary>
        /// Shown by the Add handler when the record has no positive ID yet.
        /// </summary>
        private const string AddRecordFirstMessage = "Please save this record first before adding documents.";
        /// <summary>
        /// Shown by the Scan handler whenever the record ID is zero or negative, for every record
        /// type.
        /// </summary>
        private const string AddRecordFirstMessageBeforeScan = "Please save this record first before scanning documents.";
        /// <summary>
        /// Text placed in the computed "Type" column for scanned documents; file documents get a
        /// registry-derived description instead.
        /// </summary>
        private const string _ScannedDocument = "Scanned Document";

        /// <summary>
        /// Also assigned to the base _control in the constructor, so the base class and this plugin
        /// share one control instance.
        /// </summary>
        private DocumentManagementControl _detail;
        private DMSClient _dms;

        /// <summary>
        /// Passed on to the detail, scan detail and scan tasks.
        /// </summary>
        private int _practiceID;

        /// <summary>
        /// The current list as returned by GetDocumentList. It is null before the first load and
        /// after a failed fetch, and FileModified queries its table to see whether an opened
        /// document is still listed.
        /// </summary>
        private DataView _data;
        /// <summary>
        /// Can change after construction through ChangeDocumentList. The record ID stays the same
        /// when it does.
        /// </summary>
        private DMSRecordType _recordType;
        /// <summary>
        /// An Encounter with ID -1 is treated as an encounter that has not been saved yet, both by
        /// FirstLoad and by GetDocumentList.
        /// </summary>
        private Int32 _recordId;
        /// <summary>
        /// Set to true only by GetDocumentList, for an unsaved encounter whose list has rows while
        /// both workers comp flags are on. Nothing in this class sets it back to false.
        /// </summary>
        public bool _NewEncounterDocumentsAttached = false;

        /// <summary>
        /// Replaced by a copy of the fetched table under the same conditions as the flag above. The
        /// copy is taken before the display columns are added, so it lacks "Type" and
        /// "IncludedWithClaims".
        /// </summary>
        public DataTable DocumentsAttachedtoNewEncounter = new DataTable("DocumentList");

        /// <summary>
        /// Maps each temp file path created by OpenFile to its DocumentInfo. Entries are only
        /// removed when Dispose clears the whole table.
        /// </summary>
        private Hashtable _fileInfo = new Hashtable();
        /// <summary>
        /// Maps a DMSFileInfoKey to an ArrayList of the temp paths of every open copy of that file.
        /// Opening the same document twice adds two paths under one key, so an upload result can
        /// rekey both copies.
        /// </summary>
        private Hashtable _guidToDirectory = new Hashtable();
        /// <summary>
        /// Upload requests wait here until StartUpload, running on the control's thread, starts
        /// them and clears the list under a lock.
        /// </summary>
        private ArrayList _uploadTasks = new ArrayList();

        private SecurityPermissions _editPermissions;
        /// <summary>
        /// Setting the permissions immediately recomputes the control's edit mode.
        /// </summary>
        public SecurityPermissions EditSecurityPermissions
        {
            get { return _editPermissions; }
            set
            {
                _editPermissions = value;
                EnforceSecurity();
            }
        }

        /// <summary>
        /// Returns -1 when no list is loaded (before FirstLoad or after a failed fetch), which
        /// callers can tell apart from 0 for an empty list.
        /// </summary>
        public int DocumentsCount
        {
            get
            {
                if (_data != null)
                    return _data.Count;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Returns the DMSDocumentID of the row under the control's binding manager, or -1 when
        /// there is no position or no current row. RemoveDocument acts only on values above 0.
        /// </summary>
        private int SelectedDMSDocumentID
        {
            get
            {
                if (_detail.DocumentsBindingManager.Position >= 0 && _detail.DocumentsBindingManager.Current != null)
                {
                    DataRowView dv = _detail.DocumentsBindingManager.Current as DataRowView;
                    return (int)dv["DMSDocumentID"];
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the current row's DocumentName, or an empty string when nothing is selected.
        /// </summary>
        private string SelectedFileName
        {
            get
            {
                if (_detail.DocumentsBindingManager.Position >= 0 && _detail.DocumentsBindingManager.Current != null)
                {
                    DataRowView dv = _detail.DocumentsBindingManager.Current as DataRowView;
                    return (string)dv["DocumentName"];
                }
                return "";
            }
        }

        /// <summary>
        /// Needs RecordType, RecordID and PracticeID in the parameters and throws ArgumentException
        /// otherwise. RecordType and RecordID are checked first, so a call missing all three
        /// reports those two. The control's seven events are wired here before any data is loaded.
        /// </summary>
        public DocumentContainerPlugin(GeneralParameters parameters, ITabSwitched tab, string tabName)
            : base(tab, tabName)
        {
            if (parameters.ContainsKey("RecordType") && parameters.ContainsKey("RecordID"))
            {
                _recordType = (DMSRecordType)parameters["RecordType"];
                _recordId = (Int32)parameters["RecordID"];
            }
            else
            {
                throw new ArgumentException("RecordType and RecordID parameters required in GeneralParameters");
            }

            if (!parameters.ContainsKey("PracticeID"))
                throw new ArgumentException("Required parameter for the document container plugin is missing", "PracticeID");

            _practiceID = (int)parameters["PracticeID"];

            _control = _detail = new DocumentManagementControl();
            _detail.Add += new EventHandler(Event_DocumentManagementControl_Add);
            _detail.BrowseExisting += new EventHandler(Event_DocumentManagementControl_BrowseExisting);
            _detail.Open += new EventHandler(Event_DocumentManagementControl_Open);
            _detail.Save += new EventHandler(Event_DocumentManagementControl_Save);
            _detail.Info += new EventHandler(Event_DocumentManagementControl_Info);
            _detail.Delete += new EventHandler(Event_DocumentManagementControl_Delete);
            _detail.Scan += new EventHandler(_detail_Scan);
            _dms = new DMSClient();
        }

        /// <summary>
        /// The order matters here. Orphaned encounter documents are removed before the list is
        /// fetched so they do not show up, the grid columns are loaded from the embedded XML after
        /// the list, and security is applied last, before the base load runs.
        /// </summary>
        protected override void FirstLoad()
        {
            // Cleanup runs only for an unsaved encounter (ID -1), and only when both workers comp
            // flags are on.
            if ((_recordId == -1) && (_recordType == DMSRecordType.Encounter))
            {
                //Remove any documents not attached to an encounter from the broker.
                if ((Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled) && (Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompEnhancements))
                {
                    this.RemoveUnattachedEncounterDocuments();
                }
            }

            UpdateDocumentsList();
            _detail.DocumentsListColumns = LoadDocumentFromResource(this.GetType(), "PagingGrid_DocumentContainerPlugin.xml");
            EnforceSecurity();
            base.FirstLoad();
        }

        ~DocumentContainerPlugin() { Dispose(); }

        /// <summary>
        /// Every opened file's temp folder is disposed and its helper closed. The helper is null if
        /// its download never completed. IO and access errors are swallowed per entry so one locked
        /// file does not stop the rest, and the table is cleared afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            foreach (DocumentInfo info in _fileInfo.Values)
            {
                try
                {
                    info.Directory.Dispose();
                    if (info.DocumentHelper != null)
                        info.DocumentHelper.Close();
                }
                catch (System.IO.IOException)
                {
                    // We'll continue in this case because nothing we can do
                }
                catch (System.UnauthorizedAccessException)
                {
                    // We'll ignore because its not that important to us.
                }
            }
            _fileInfo.Clear();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Edit mode also decides, after an open, whether FileModified is watched, so downloads
        /// started in read-only mode never lead to an upload prompt.
        /// </summary>
        private void EnforceSecurity()
        {
            _detail.EditMode = SystemSettingsController.HasPermission(_editPermissions);
        }


        /// <summary>
        /// The resource name is built as the type's namespace + ".Data." + name. Called with
        /// DocumentContainerPlugin's type and the grid file name, it becomes
        /// "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Data.PagingGrid_DocumentContainerPlugin.xml",
        /// looked up in the calling assembly.
        /// </summary>
        private static DataSet LoadDocumentFromResource(Type type, string name)
        {
            // Get the current assembly.
            System.Reflection.Assembly CurrentAssembly =
               System.Reflection.Assembly.GetCallingAssembly();

            // Read the .xml file using the XmlTextReader.
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(
                CurrentAssembly.GetManifestResourceStream(
                       type.Namespace + ".Data." + name));

            DataSet ds = new DataSet();
            ds.ReadXml(reader);

            return ds;
        }

        /// <summary>
        /// Builds a single cancelable "Document Detail" request. PatientSuperbill is sent as
        /// Patient, Edit mode carries the selected document's ID, and Add mode carries AddMode
        /// Attached instead. A successful result reloads the list.
        /// </summary>
        private void StartDocumentDetailTask(DocumentDetailEditMode editMode)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("EditMode", editMode);
            // Only the value sent to the task is mapped; _recordType itself keeps
            // PatientSuperbill.
            parameters.Add("RecordType", _recordType == DMSRecordType.PatientSuperbill ? DMSRecordType.Patient : _recordType);
            parameters.Add("RecordId", _recordId);
            parameters.Add("EditPermissions", _editPermissions);
            parameters.Add("PracticeID", _practiceID);

            if (editMode == DocumentDetailEditMode.Edit)
            {
                parameters.Add("DMSDocumentId", SelectedDMSDocumentID);
            }
            else
            {
                parameters.Add("AddMode", DocumentDetailAddMode.Attached);
            }

            TaskRequest request = new TaskRequest("Document Detail");
            request.RequestMode = RequestMode.SingleCancelable;
            request.Parameters = parameters;
            request.ResultHandler += new TaskResultHandler(Event_DocumentDetail_Result);

            OnSwitchTo(request);
        }

        /// <summary>
        /// The browser receives this plugin instance as a parameter, and AttachToEncounter is true
        /// only for Encounter records. This request uses RequestMode.Cancelable rather than
        /// SingleCancelable, and a successful result reloads the list.
        /// </summary>
        private void StartDocumentBrowseTask()
        {
            TaskRequest request = new TaskRequest("Document Browser");
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("RecordType", _recordType);
            if (_recordType == DMSRecordType.Encounter)
                parameters.Add("AttachToEncounter", true);
            else
                parameters.Add("AttachToEncounter", false);
            parameters.Add("RecordId", _recordId);
            parameters.Add("DocumentContainerPlugin", this);
            request.Parameters = parameters;
          
            request.RequestMode = RequestMode.Cancelable;
            request.ResultHandler += new TaskResultHandler(Event_DocumentDetail_Result);
            OnSwitchTo(request);
        }

        /// <summary>
        /// Scan detail always targets the currently selected document, whether it is started from
        /// Open or from Info.
        /// </summary>
        private void StartDocumentScanDetailTask()
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("RecordType", _recordType);
            parameters.Add("RecordId", _recordId);
            parameters.Add("EditPermissions", _editPermissions);
            parameters.Add("PracticeID", _practiceID);
            parameters.Add("DMSDocumentId", SelectedDMSDocumentID, true);


            TaskRequest request = new TaskRequest("Document Scan Detail");
            request.RequestMode = RequestMode.SingleCancelable;
            request.Parameters = parameters;
            request.ResultHandler += new TaskResultHandler(Event_DocumentDetail_Result);

            OnSwitchTo(request);
        }

        /// <summary>
        /// Uses the parameter names RecordTypeID and RecordID, unlike the other task starters here,
        /// which use RecordType and RecordId, so the scan task must read these names.
        /// </summary>
        private void StartDocumentScanTask()
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("PracticeID", _practiceID);
            parameters.Add("AddMode", DocumentDetailAddMode.Attached);
            parameters.Add("RecordTypeID", _recordType);
            parameters.Add("RecordID", _recordId);


            TaskRequest request = new TaskRequest("Document Scan");
            request.RequestMode = RequestMode.SingleCancelable;
            request.Parameters = parameters;
            request.ResultHandler += new TaskResultHandler(Event_DocumentDetail_Result);

            OnSwitchTo(request);

        }

        /// <summary>
        /// Without a result handler the request keeps its default mode and nothing runs when the
        /// transfer ends. SaveFile relies on this, because the file goes straight to the user's
        /// chosen path.
        /// </summary>
        private void StartDocumentDownloadTask(string documentName, ICollection fileRequestInfo, TaskResultHandler resultHandler)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("TransferMode", DocumentTransferMode.Download);
            parameters.Add("DocumentName", documentName);
            parameters.Add("FileRequestInfo", fileRequestInfo, true);

            TaskRequest request = new TaskRequest("Document Transfer");
            request.Parameters = parameters;

            if (resultHandler != null)
            {
                request.RequestMode = RequestMode.SingleCancelable;
                request.ResultHandler += resultHandler;
            }

            OnSwitchTo(request);
        }

        //assuming dataset contains the new fileinfo
        private void StartDocumentUploadTask(DataSet documentInfo, string documentName, ICollection fileRequestInfo)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("TransferMode", DocumentTransferMode.UploadExistingDocument);
            parameters.Add("DocumentInfoDataSet", documentInfo);
            parameters.Add("DocumentName", documentName, true);
            parameters.Add("FileRequestInfo", fileRequestInfo, true);

            TaskRequest request = new TaskRequest("Document Transfer");
            request.RequestMode = RequestMode.SingleCancelable;
            request.Parameters = parameters;
            request.ResultHandler += new TaskResultHandler(Event_DocumentUpload_Result);
            _uploadTasks.Add(request);

            MethodInvoker method = new MethodInvoker(this.StartUpload);
            _detail.Invoke(method);


        }

        /// <summary>
        /// Starts every queued request in the order it was added and then empties the queue. The
        /// lock is held throughout, so a request added during the loop waits for the next call.
        /// </summary>
        private void StartUpload()
        {
            lock (_uploadTasks)
            {
                foreach (TaskRequest request in _uploadTasks)
                {
                    OnSwitchTo(request);
                }
                _uploadTasks.Clear();
            }

        }

        /// <summary>
        /// The dialog caption is the active form's title, or the application name when no form is
        /// active. Any answer other than Yes counts as a refusal.
        /// </summary>
        private bool Confirm(string prompt)
        {
            DialogResult res = MessageBox.Show(prompt,
                System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                MessageBoxButtons.YesNo);
            if (DialogResult.Yes == res)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches which record type's documents are shown for the same record ID and reloads at
        /// once.
        /// </summary>
        public void ChangeDocumentList(DMSRecordType recordType)
        {
            _recordType = recordType;
            UpdateDocumentsList();
        }

        /// <summary>
        /// If the fetch fails, both _data and the control's list become null.
        /// </summary>
        private void UpdateDocumentsList()
        {
            _data = GetDocumentList();
            _detail.DocumentsList = _data;
        }

        /// <summary>
        /// Fetches the "DocumentList" table, then adds a computed "Type" column and, when the
        /// workers comp feature is on, an "IncludedWithClaims" column. Any exception is reported,
        /// the method returns null, and the wait cursor is reset in finally in every case.
        /// </summary>
        private DataView GetDocumentList()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataTable dt = _dms.GetDocumentList(_recordType, _recordId).Tables["DocumentList"];
                if ((_recordType == DMSRecordType.Encounter) && (_recordId == -1))
                {
                    if (dt.Rows.Count > 0)
                    {
                        if ((Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled) && (Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompEnhancements))
                        {
                            this._NewEncounterDocumentsAttached = true;
                            this.DocumentsAttachedtoNewEncounter = dt.Copy();
                        }
                    }
                }

                // The added columns exist only on the client side, so the table must not be sent
                // back as it is.
                dt.Columns.Add("Type", typeof(string));
                bool artificialIncludeWithClaimsColumn = false;
                if ((Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled))
                {
                    dt.Columns.Add("IncludedWithClaims", typeof(string));
                    artificialIncludeWithClaimsColumn = true;
                }


                // For example, a row with DocumentTypeID for File, Ext "txt" and IncludeWithClaim
                // true gets its registry type description and "Yes". A row whose IncludeWithClaim
                // is DBNull leaves IncludedWithClaims empty.
                foreach (DataRow dr in dt.Rows)
                {
                    dr["Type"] = GetType(dr);

                    // The IncludeWithClaim column must exist in the fetched table even when the
                    // feature is off, because it is read for every row.
                    if ((dr["IncludeWithClaim"] != System.DBNull.Value))
                    {
                        
                      if (artificialIncludeWithClaimsColumn)
                      {
                        if ((bool)dr["IncludeWithClaim"])
                        {
                            dr["IncludedWithClaims"] = "Yes";
                        }
                        else
                        {
                            dr["IncludedWithClaims"] = "No";
                        }
                       }
                     }

                   }

                
                
                return dt.DefaultView;
               
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return null;
        }



        /// <summary>
        /// Nothing is sent unless a row with a positive ID is selected. Errors are reported rather
        /// than thrown, so the Delete handler still reloads the list afterwards.
        /// </summary>
        private void RemoveDocument()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (SelectedDMSDocumentID > 0)
                    _dms.RemoveDocument(_recordType, _recordId, SelectedDMSDocumentID);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks the service to remove encounter documents that are not attached to any encounter. A
        /// failure is reported and does not stop FirstLoad.
        /// </summary>
        private void RemoveUnattachedEncounterDocuments()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _dms.RemoveUnattachedEncounterDocuments();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Dispatches on the selected row's DocumentTypeID. A type that is neither File nor Scan
        /// does nothing, and doing nothing is also the result when no row is current.
        /// </summary>
        private void SaveDocument()
        {
            try
            {
                if (_detail.DocumentsBindingManager.Position >= 0 && _detail.DocumentsBindingManager.Current != null)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    DataRowView listRow = _detail.DocumentsBindingManager.Current as DataRowView;
                    DocumentType type = GetDocumentType((int)listRow["DocumentTypeID"]);

                    if (DocumentType.File == type)
                    {
                        SaveFile(listRow);
                    }
                    else if (DocumentType.Scan == type)
                    {
                        SaveScan(listRow);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Requires exactly one file record; zero or several are reported and abandoned. The
        /// suggested name is the original file name passed through GetLegalFilename, and the file
        /// downloads directly to the path the user picks.
        /// </summary>
        private void SaveFile(DataRowView listRow)
        {
            int documentID = (int)listRow["DMSDocumentID"];
            DataSet documentInfo = _dms.GetDocumentDetail(documentID);
            DataTable fileInfoTable = documentInfo.Tables["DocumentFileInfo"];

            if (fileInfoTable.Rows.Count < 1)
            {
                ExceptionHandler.HandleException(string.Format("Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID));
                return;
            }
            if (fileInfoTable.Rows.Count > 1)
            {
                ExceptionHandler.HandleException(String.Format("Sorry, this document ({0}) appears to store more than one actual document and cannot be saved.", documentID));
                return;
            }
            
            // retrieve the data
            DataRow fileDR = fileInfoTable.Rows[0];
            SaveFileDialog sf = new SaveFileDialog();

            //replace invalid characters from filename
            sf.FileName = DocumentSavingHelper.GetLegalFilename((string)fileDR["OriginalFilename"]);

            if (DialogResult.OK == sf.ShowDialog())
            {
                FileRequestInfo info = FileRequestInfo.CreateFileDownloadRequestInfo(documentID, (int)fileDR["DMSFileInfoID"], (Guid)fileDR["DMSFileInfoKey"], (decimal)fileDR["SizeInBytes"], sf.FileName);
                ArrayList fileInfo = new ArrayList();
                fileInfo.Add(info);
                StartDocumentDownloadTask((String)documentInfo.Tables["Document"].Rows[0]["DocumentName"], fileInfo, null);
            }

        }

        /// <summary>
        /// Allows one or more file records, one per page. Each page downloads to its own temp file,
        /// and a metadata entry named "TargetFilename" carries the chosen path to the result
        /// handler, which merges the pages.
        /// </summary>
        private void SaveScan(DataRowView listRow)
        {

            int documentID = (int)listRow["DMSDocumentID"];

            DataSet documentInfo = _dms.GetDocumentDetail(documentID);
            DataTable fileInfoTable = documentInfo.Tables["DocumentFileInfo"];

            if (fileInfoTable.Rows.Count < 1)
            {
                ExceptionHandler.HandleException(string.Format("Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID));
                return;
            }

            SaveFileDialog sf = new SaveFileDialog();

            string docName = (string)documentInfo.Tables["Document"].Rows[0]["DocumentName"];
            string legalizedFilename = DocumentSavingHelper.GetLegalFilename(docName);
            // For a name that GetLegalFilename leaves as "Intake", the dialog suggests
            // "Intake.tiff".
            legalizedFilename = legalizedFilename + ".tiff";

            sf.FileName = legalizedFilename;

            if (DialogResult.OK == sf.ShowDialog())
            {
                ArrayList fileInfo = new ArrayList();
                foreach (DataRow fileDR in fileInfoTable.Rows)
                {
                    FileRequestInfo info;
                    info = FileRequestInfo.CreateFileDownloadRequestInfo(documentID, (int)fileDR["DMSFileInfoID"], (Guid)fileDR["DMSFileInfoKey"], (decimal)fileDR["SizeInBytes"], ResourceLoader.GetTempFileName());
                    fileInfo.Add(info);
                }
                fileInfo.Add(FileRequestInfo.CreateFileMetaDataRequestInfo("TargetFilename", sf.FileName));

                StartDocumentDownloadTask(docName, fileInfo, new TaskResultHandler(Event_DocumentDownload_Result_Save));
            }
        }

        /// <summary>
        /// Uses the same File/Scan dispatch as SaveDocument: a file is downloaded and opened
        /// locally, while a scan opens the scan detail task.
        /// </summary>
        private void OpenDocument()
        {

            try
            {
                if (_detail.DocumentsBindingManager.Position >= 0 && _detail.DocumentsBindingManager.Current != null)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // this is a view of the listing of the document list.
                    DataRowView listRow = _detail.DocumentsBindingManager.Current as DataRowView;
                    DocumentType type = GetDocumentType((int)listRow["DocumentTypeID"]);

                    if (DocumentType.File == type)
                    {
                        OpenFile(listRow);
                    }
                    else if (DocumentType.Scan == type)
                    {
                        OpenScan(listRow);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Accepts only documents with exactly one file record. Each open gets a new temp folder
        /// named by a fresh GUID, so the path is always new and the _fileInfo.Add call cannot
        /// clash. A second open of the same file is added to the same key's path list.
        /// </summary>
        private void OpenFile(DataRowView row)
        {
            int documentID = (int)row["DMSDocumentID"];
            DataSet documentInfo = _dms.GetDocumentDetail(documentID);
            DataTable fileInfoTable = documentInfo.Tables["DocumentFileInfo"];

            if (fileInfoTable.Rows.Count < 1)
            {
                ExceptionHandler.HandleException(string.Format("Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID));
                return;
            }
            if (fileInfoTable.Rows.Count > 1)
            {
                ExceptionHandler.HandleException(String.Format("Sorry, this document ({0}) appears to store more than one actual document and cannot be opened.", documentID));
                return;
            }


            DataRow fileDR = fileInfoTable.Rows[0];
            TempFolder tempFolder = new TempFolder(Guid.NewGuid().ToString());
            String path = tempFolder.GetTempFileUsingFileName((string) fileDR["OriginalFilename"]);
            // Registered before the download starts, so the result handler can find this path and
            // attach the helper.
            _fileInfo.Add(path, new DocumentInfo(fileDR, tempFolder));

            Guid docGuid = (Guid)fileDR["DMSFileInfoKey"];
            ArrayList fileKeys;
            if (_guidToDirectory.ContainsKey(docGuid))
                fileKeys = (ArrayList)_guidToDirectory[docGuid];
            else
            {
                fileKeys = new ArrayList();
                _guidToDirectory.Add(docGuid, fileKeys);
            }

            fileKeys.Add(path);

            FileRequestInfo info = FileRequestInfo.CreateFileDownloadRequestInfo(documentID, (int)fileDR["DMSFileInfoID"], (Guid)fileDR["DMSFileInfoKey"], (decimal)fileDR["SizeInBytes"], path);
            ArrayList fileInfo = new ArrayList();
            fileInfo.Add(info);
            StartDocumentDownloadTask((String)documentInfo.Tables["Document"].Rows[0]["DocumentName"], fileInfo, new TaskResultHandler(Event_DocumentDownload_Result_Open));

        }

        /// <summary>
        /// The row argument is not used; the scan detail task reads the current selection itself.
        /// </summary>
        private void OpenScan(DataRowView row)
        {
            StartDocumentScanDetailTask();
        }

        #region Event Handler Methods

        /// <summary>
        /// Add is refused only when the record has no positive ID, is not an Encounter, and both
        /// workers comp flags are on. Unsaved encounters are let through and may attach documents
        /// while their ID is still -1.
        /// </summary>
        public void Event_DocumentManagementControl_Add(object sender, EventArgs e)
        {
            if ((_recordId <= 0) && (_recordType != DMSRecordType.Encounter) && 
                (Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled) && 
                (Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.WorkersCompEnhancements))
            {
                System.Windows.Forms.MessageBox.Show(DocumentContainerPlugin.AddRecordFirstMessage, System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
                return;
            }
            StartDocumentDetailTask(DocumentDetailEditMode.Add);
        }

        public void Event_DocumentManagementControl_BrowseExisting(object sender, EventArgs e)
        {
            StartDocumentBrowseTask();
        }

        /// <summary>
        /// Unlike Add, scanning is refused for any record without a positive ID, whatever its type
        /// and whatever the feature flags.
        /// </summary>
        private void _detail_Scan(object sender, EventArgs e)
        {
            if (_recordId <= 0)
            {
				System.Windows.Forms.MessageBox.Show(DocumentContainerPlugin.AddRecordFirstMessageBeforeScan, System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]); 
                return;
            }
            StartDocumentScanTask();
        }
        /// <summary>
        /// File documents open the regular detail task in Edit mode; scans open the scan detail
        /// task.
        /// </summary>
        private void Event_DocumentManagementControl_Info(object sender, EventArgs e)
        {
            DataRowView listRow = _detail.DocumentsBindingManager.Current as DataRowView;
            DocumentType type = GetDocumentType((int)listRow["DocumentTypeID"]);

            if (DocumentType.File == type)
            {
                StartDocumentDetailTask(DocumentDetailEditMode.Edit);
            }
            else if (DocumentType.Scan == type)
            {
                StartDocumentScanDetailTask();
            }
        }

        private void Event_DocumentManagementControl_Open(object sender, EventArgs e)
        {
            OpenDocument();
        }

        private void Event_DocumentManagementControl_Save(object sender, EventArgs e)
        {
            SaveDocument();
        }


        /// <summary>
        /// The list reloads after a confirmed delete even when nothing was removed, so the grid
        /// always reflects the service.
        /// </summary>
        private void Event_DocumentManagementControl_Delete(object sender, EventArgs e)
        {
            if (Confirm(String.Format(DeleteConfirmation, SelectedFileName)))
            {
                RemoveDocument();
                UpdateDocumentsList();
            }
        }

        /// <summary>
        /// Shared by the detail, browse, scan and scan detail requests. The list reloads only on
        /// success.
        /// </summary>
        private void Event_DocumentDetail_Result(object sender, ResultEventArgs args)
        {
            if (args.ResultObject.Success)
            {
                UpdateDocumentsList();
            }
        }

        /// <summary>
        /// The temp path is taken from the first transfer entry. A helper is created only if the
        /// download succeeded and the path was registered by OpenFile, and it watches for edits
        /// only in edit mode. On success the list reloads either way.
        /// </summary>
        private void Event_DocumentDownload_Result_Open(object sender, ResultEventArgs args)
        {
            HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
            ArrayList fileInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);

            FileDownloadRequestInfo info = (FileDownloadRequestInfo)fileInfo[0];
            string path = info.TargetFilePath;

            if (resultObject.Success && _fileInfo.ContainsKey(path))
            {
                FileDocumentHelper helper = new FileDocumentHelper(path);
                DocumentInfo documentInfo = (DocumentInfo)_fileInfo[path];
                documentInfo.DocumentHelper = helper;

                //only attach event if in edit mode
                if (_detail.EditMode == true)
                    helper.FileModified += new EventHandler(Event_FileDocument_FileModified);
                helper.OpenDocument();
            }

            if (args.ResultObject.Success)
            {
                UpdateDocumentsList();
            }
        }

        /// <summary>
        /// Collects every downloaded page path in request order, plus the user's target path from
        /// the "TargetFilename" metadata entry, then merges the pages into that TIFF. Nothing
        /// happens on failure, so the temp page files remain.
        /// </summary>
        private void Event_DocumentDownload_Result_Save(object sender, ResultEventArgs args)
        {
            HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
            ArrayList fileInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);

            if (resultObject.Success)
            {

                ArrayList savedImages = new ArrayList();
                string targetFilename = string.Empty;

                foreach (FileRequestInfo fileReqInfo in fileInfo)
                {
                    if (fileReqInfo is FileDownloadRequestInfo) //this would give either tiff file paths or image file paths
                        savedImages.Add(((FileDownloadRequestInfo)fileReqInfo).TargetFilePath);
                    else if ((fileReqInfo is FileMetaDataRequestInfo) && (((FileMetaDataRequestInfo)fileReqInfo).Type).ToString() == "TargetFilename")
                        targetFilename = ((FileMetaDataRequestInfo)fileReqInfo).MetaData.ToString(); //this would be the final tiff file
                }

                SaveImagesToMultipageTiff(savedImages, targetFilename);
            }
        }

        /// <summary>
        /// The old key comes from the upload request and the new key is read from the tracked row,
        /// whose DataSet was handed to the transfer task. Every open copy registered under the old
        /// key gets the new key, and the path list is moved to the new key. With two open copies,
        /// both rows change and the map keeps one entry.
        /// </summary>
        private void Event_DocumentUpload_Result(object sender, ResultEventArgs args)
        {
            HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
            ArrayList fileInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
            FileUploadRequestInfo info = (FileUploadRequestInfo)fileInfo[0];

            string path = info.SourceFilePath;
            if (resultObject.Success && _fileInfo.ContainsKey(path))
            {
                DataRow row = ((DocumentInfo)_fileInfo[info.SourceFilePath]).Row;
                Guid newDocGuid = (Guid)row["DMSFileInfoKey"];
                Guid oldDocGuid = (Guid)info.DMSFileInfoKey;

                // Check if there are also more open files with the same directory GUID
                ArrayList fileKeys = (ArrayList)_guidToDirectory[oldDocGuid];
                foreach (string file in fileKeys)
                {
                    DocumentInfo otherDocInfo = (DocumentInfo)_fileInfo[file];
                    otherDocInfo.Row["DMSFileInfoKey"] = newDocGuid;
                }
                _guidToDirectory.Remove(oldDocGuid);
                _guidToDirectory.Add((Guid)row["DMSFileInfoKey"], fileKeys);
                
            }

            if (args.ResultObject.Success)
            {
                UpdateDocumentsList();
            }
        }
        #endregion

        #region File Event Handlers

        /// <summary>
        /// Ignores paths not opened through OpenFile, and documents no longer present in the
        /// current list. Otherwise it asks the user and queues an upload of the temp file under the
        /// row's current file key.
        /// </summary>
        private void Event_FileDocument_FileModified(object sender, EventArgs e)
        {
            FileDocumentHelper helper = sender as FileDocumentHelper;

            if (!_fileInfo.ContainsKey(helper.Path))
                return;

            DataRow fileInfoRow = ((DocumentInfo)_fileInfo[helper.Path]).Row;
            string documentName = Convert.ToString(fileInfoRow.Table.DataSet.Tables["Document"].Rows[0]["DocumentName"]);

            Guid documentKey = (Guid)fileInfoRow["DMSFileInfoKey"];

            //check to make sure file is not deleted.. if it is, return
            if (_data.Table.Select("DMSDocumentID = '" + fileInfoRow["DMSDocumentID"].ToString() + "'").Length == 0)
            {
                return;
            }

            //prompt to save modified file data
            if (_fileInfo.ContainsKey(helper.Path) && Confirm(String.Format("Would you like to update the file {0}?", documentName)))
            {
                // prepare new file upload
                DataSet dataset = fileInfoRow.Table.DataSet;
                // The upload carries the key the row holds now, which the upload result later
                // compares to find the copies that need rekeying.
                FileUploadRequestInfo requestInfo = FileRequestInfo.CreateFileUploadRequestInfo((int)fileInfoRow["DMSDocumentID"], (int)fileInfoRow["DMSFileInfoID"], (Guid)fileInfoRow["DMSFileInfoKey"], helper.Path);
                ArrayList fileRequestInfo = new ArrayList();
                fileRequestInfo.Add(requestInfo);

                StartDocumentUploadTask(dataset, Convert.ToString(dataset.Tables["Document"].Rows[0]["DocumentName"]), fileRequestInfo);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// The numeric ID is converted through its string form. Enum.Parse accepts a number with no
        /// named member, and such a value matches neither File nor Scan, so callers simply skip it.
        /// </summary>
        private DocumentType GetDocumentType(int documentTypeID)
        {
            return (DocumentType)Enum.Parse(typeof(DocumentType), documentTypeID.ToString());
        }

        /// <summary>
        /// Takes a DataRow, so it overloads rather than replaces object.GetType(). The
        /// this.GetType() call in FirstLoad still returns the runtime type.
        /// </summary>
        private string GetType(DataRow row)
        {
            string type = "";

            DocumentType documentType = GetDocumentType((int)row["DocumentTypeID"]);

            if (DocumentType.File == documentType)
            {
                type = GetFileType(Convert.ToString(row["Ext"]));
            }
            else if (DocumentType.Scan == documentType)
            {
                type = _ScannedDocument;
            }

            return type;
        }

        /// <summary>
        ///  Given a file extension (i.e. txt) will return the file type that is associated with the extension
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        private string GetFileType(string fileExtension)
        {
            string fileType = "";

            RegistryKey key = Registry.ClassesRoot.OpenSubKey("." + fileExtension);
            if (key != null)
            {
                fileType = (string)key.GetValue("", "");
            }
            if (fileType == "")
            {
                return fileExtension.ToUpper() + " File";
            }

            key = Registry.ClassesRoot.OpenSubKey(fileType);
            if (key != null)
            {
                fileType = (string)key.GetValue("", "");
            }
            if (fileType == "")
            {
                return fileExtension.ToUpper() + " File";
            }

            return fileType;
        }


        /// <summary>
        /// Combines the given image files into one multipage tiff file and deletes the source files.
        /// </summary>
        /// <param name="sourceFiles">Paths of the downloaded image files</param>
        /// <param name="targetFilename">Path of the tiff file to write</param>
        public void SaveImagesToMultipageTiff(ArrayList sourceFiles, string targetFilename)
        {
            Bitmap imgTemp = null; //getting the first image, to make it base to add all other images
            
            //get the tiff image codec
            ImageCodecInfo imgEnc = null;
            // If no encoder reports "image/tiff", imgEnc stays null and that null is passed to
            // Save.
            foreach (ImageCodecInfo imgCodec in ImageCodecInfo.GetImageEncoders())
            {
                if (imgCodec.MimeType == "image/tiff")
                {
                    imgEnc = imgCodec;
                    break;
                }
            }
            
            //get the parameter for the save flag
            System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.SaveFlag;

            //passing 1, so array will have size of 1.
            EncoderParameters encoderParams = new EncoderParameters(1);
            
            //start a multi frame file
            encoderParams.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.MultiFrame);
            // Tracks whether the base bitmap has been created yet; only the first path goes
            // through Bitmap.Save.
            bool isFirstImage = true;

            foreach (string s in sourceFiles)
            {
                if (isFirstImage)
                {
                    //first image creates the file
                    imgTemp = (Bitmap)Bitmap.FromFile(s);
                    imgTemp.Save(targetFilename, imgEnc, encoderParams);
                    isFirstImage = false;
                }
                else
                {
                    //add every other image as a new page
                    encoderParams.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.FrameDimensionPage);
                    Bitmap imgNew = (Bitmap)Bitmap.FromFile(s);
                    imgTemp.SaveAdd(imgNew, encoderParams);
                    imgNew.Dispose();
                }

            }

            //change encoder flag, to close everything and save
            encoderParams.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.Flush);
            // The base bitmap must stay undisposed until this flush, because every page was
            // appended through it.
            imgTemp.SaveAdd(encoderParams);
            imgTemp.Dispose();
            
            //delete the temporary image files
            try
            {
                // An IOException ends deletion silently, so any files after the failing one are
                // left on disk.
                foreach (string sourceFile in sourceFiles)
                {
                    File.Delete(sourceFile);
                }
            }
            catch (IOException) { }
        }

        /// <summary>
        /// returns the encoder info object of a given mime type
        /// </summary>
        /// <param name="mimeType">Mime type to get encoder information for</param>
        /// <returns>ImageCodecInfo object containing encoder information</returns>
        public ImageCodecInfo GetCodec(string mimeType)
        {
            foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                if (ici.MimeType.Equals(mimeType)) return ici;
            throw new Exception(mimeType + " mime type not found in ImageCodecInfo");
        }

        //the parameter group which includes a default parameter for group4 compression
        public static EncoderParameter GetGroup4Parameter()
        {
            return new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);


        }


        #endregion

        #region Helper Class for File Values

        /// <summary>
        /// Pairs a downloaded file's DocumentFileInfo row with the temp folder that holds it.
        /// DocumentHelper is set only once the download succeeds, and Dispose uses both the folder
        /// and the helper.
        /// </summary>
        private class DocumentInfo
        {
            private DataRow _row;
            private TempFolder _tempFolder;
            private FileDocumentHelper _documentHelper;

            public DataRow Row
            {
                get { return _row; }
                set { _row = value; }
            }

            public TempFolder Directory
            {
                get { return _tempFolder; }
                set { _tempFolder = value; }
            }

            public FileDocumentHelper DocumentHelper
            {
                get { return _documentHelper; }
                set { _documentHelper = value; }
            }

            public DocumentInfo(DataRow row, TempFolder tempFolder)
            {
                _row = row;
                _tempFolder = tempFolder;
            }
        }
        #endregion
    }
}
