/*
 * Lists a practice's stored documents in a paged grid that the server sorts and filters by status,
 * and starts other tasks to add, scan, view, print, save, message, attach or delete them. The
 * constructor reads the task parameters. OnLoadTask builds the buttons before the first fetch.
 * PopulateSummaryData then pulls rows from the document server and adds a local Type and size text
 * to each. Opening a file downloads it to a temp folder and records it in _fileInfo and
 * _guidToDirectory, so a later local edit can be uploaded back and the open copies re-keyed. Save
 * and print go through a download task whose result handlers merge scan pages into a TIFF,
 * shell-print a file or print scan pages; print temp files are deleted on unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

using Infragistics.Win.UltraWinGrid;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	/// <summary>
	/// Works in two modes chosen by the AttachToEncounter parameter. The normal browser shows Open,
	/// Info, Save As, Print, Delete and New Message; attach mode shows only Add and Cancel. Add
	/// from File and Add from Scanner appear in both modes.
	/// </summary>
	[HelpTopicId( "174" )]
	[SoftwareFeatureRestriction( SoftwareFeature.Documents )]
	[TaskName( "Document Browser" )]
	public class DocumentBrowserTask : BaseBrowserTaskController
	{
		#region Constants

		/// <summary>
		/// Rows per grid page, handed to the base PageSize in InitBrowser.
		/// </summary>
		private const int PAGE_SIZE					= 20;
		private const string TITLE_NAME				= "Find Document";
		/// <summary>
		/// Indexed by how many further divisions by 1024 GetFormattedSize made after the first
		/// division into kilobytes: 0 is KB, 1 is MB, 2 is GB.
		/// </summary>
		private static string[] SIZE_LABELS			= { "KB", "MB", "GB" };
		/// <summary>
		/// Passed to AddButtons with the delete button, and also used as the table name for the
		/// document's own row in data sets returned by GetDocumentDetail.
		/// </summary>
		private const string SHORTCUT_NAME			= "Document";

		private const string DELETE_FAIL_MESSAGE	= "You cannot remove {0} because there are other records associated with this document.";
		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete '{0}'?";
		private const string DELETE_MULITPLE_CONFIRM_MESSAGE = "Are you sure you want to permanently delete the {0} documents that are currently selected?  Please note this action is irreversible.";
		/// <summary>
		/// Names the grid column used in delete messages. It is also the column read for a
		/// document's name from detail data sets, and a parameter key for the transfer task.
		/// </summary>
		private const string DELETE_COLUMN_NAME		= "DocumentName";
		/// <summary>
		/// Key column of each list row. It is also the default sort column, the key read back from
		/// detail rows and the parameter passed to the printing wizard.
		/// </summary>
		private const string EDIT_ID_COLUMN_NAME	= "DMSDocumentID";

		/// <summary>
		/// Type text given to scanned documents; the button logic compares grid "Type" cells
		/// against it to keep Save As off for single scanned selections.
		/// </summary>
		private const string _ScannedDocument = "Scanned Document";
		#endregion

		#region Fields

		/// <summary>
		/// HandleParameters throws when PracticeID is missing, so the -1 start value never reaches
		/// the rest of the class.
		/// </summary>
		private int _practiceID = -1;
		/// <summary>
		/// Becomes true whenever an AttachToEncounter key is present, whatever value it carries.
		/// </summary>
		private bool _isAttachToEncounter = false;
		/// <summary>
		/// Picks the result handler that StartDocumentDetailTask installs; it stays 0 when no
		/// RecordType parameter was given.
		/// </summary>
		private DMSRecordType _recordType = 0;
		private int _recordID = -1;
		/// <summary>
		/// After a successful attach it is told which record type changed and the task closes;
		/// attach results do nothing while it is null.
		/// </summary>
		private DocumentContainerPlugin _documentContainer = null;

		private Button _scanButton	= null;
		private Button _uploadButton	= null;

		private Button _add			= null;
		private Button _cancel		= null;
		private Button _openButton	= null;
		private Button _infoButton	= null;
		private Button _saveAsButton = null;
		private Button _printButton	= null;
		private Button _createMessageButton = null;

		private DropdownButton _statusFilter = null;

		/// <summary>
		/// Client used for document lists, extension lists and document details; deletions go
		/// through a broker instead.
		/// </summary>
		private DMSClient _dms = new DMSClient();
		/// <summary>
		/// Maps the local temp path of each opened file to its DocumentInfo. OpenFile fills it; the
		/// open, upload and file-modified handlers look paths up in it.
		/// </summary>
		private Hashtable _fileInfo = new Hashtable();
		/// <summary>
		/// Maps a file GUID (DMSFileInfoKey) to an ArrayList of every local path opened for that
		/// file. An upload result can then point every open copy at the key read back from the row.
		/// </summary>
		private Hashtable _guidToDirectory = new Hashtable();
		/// <summary>
		/// Upload requests waiting for StartUpload to run them on the browser control's thread;
		/// access is guarded by locking this list.
		/// </summary>
		private ArrayList _uploadTasks = new ArrayList();

		/// <summary>
		/// Status type ID sent to GetDocumentList; 0 matches the "All" entry that InitStatusFilter
		/// inserts.
		/// </summary>
		private int _documentStatus	= 0;
		/// <summary>
		/// Latest selection reported by the grid. It starts empty, so the button logic sees a count
		/// of zero before the first selection event.
		/// </summary>
		private SelectedRowsCollection _currentSelectedRows = new SelectedRowsCollection();
		/// <summary>
		/// Temp files downloaded for printing. Process.Start returns without waiting for the print
		/// verb, so these are deleted in OnUnload instead of right after launching.
		/// </summary>
		private ArrayList _filesToDelete = new ArrayList();
		/// <summary>
		/// Holds the status label and dropdown; it becomes the browser's TabsControl, docked at the
		/// top.
		/// </summary>
		private Panel _statusPanel = new Panel();

		#endregion

		#region Properties

		/// <summary>
		/// Reads the grid's current binding position, not the multi-row selection, so with several
		/// rows selected it gives the focused row. It returns -1 when there is no current row.
		/// </summary>
		private int SelectedDMSDocumentID 
		{
			get 
			{
				if ( _browser.Grid.BindingContext[_browser.Grid.DataSource].Position >= 0
					&& _browser.Grid.BindingContext[_browser.Grid.DataSource].Current != null )
				{
					DataRowView row = _browser.Grid.BindingContext[_browser.Grid.DataSource].Current as DataRowView;
					return (int)row[EDIT_ID_COLUMN_NAME];
				}
				else
					return -1;
			}
		}

		#endregion

		/// <summary>
		/// Sets the base _getDataAsync flag and then parses the parameters, so a missing PracticeID
		/// aborts construction before any UI is built.
		/// </summary>
		public DocumentBrowserTask( GeneralParameters parameters )
			: base( parameters )
		{
			_getDataAsync = true;
			HandleParameters( parameters );
		}

		/// <summary>
		/// Only PracticeID is required; the other keys keep their defaults. The int.Parse calls go
		/// through ToString, so 12 or "12" both work but non-numeric text throws FormatException.
		/// </summary>
		private void HandleParameters( GeneralParameters parameters )
		{
			if( parameters.ContainsKey( "PracticeID" ) )
			{
				_practiceID = int.Parse( parameters["PracticeID"].ToString() );
			}
			else
			{
				throw new ApplicationException( string.Format( "Missing required parameter {0}", "PracticeID" ) );
			}
 
			if( parameters.ContainsKey( "AttachToEncounter" ) )
			{
				_isAttachToEncounter = true;
			}

			if( parameters.ContainsKey("RecordType") )
			{
				_recordType = (DMSRecordType) parameters["RecordType"];
			}

			if( parameters.ContainsKey( "RecordId" ) )
			{
				_recordID = int.Parse( parameters["RecordId"].ToString() );
			}

			if( parameters.ContainsKey("DocumentContainerPlugin") )
			{
				_documentContainer = (DocumentContainerPlugin)parameters["DocumentContainerPlugin"];
			}
		}

		/// <summary>
		/// Only IOException is swallowed, so one locked file does not stop cleanup of the rest. A
		/// false ResultObject is raised before the base unload runs.
		/// </summary>
		protected override void OnUnload()
		{
			foreach( string path in _filesToDelete )
			{
				try
				{
					File.Delete(path);
				}
				catch(IOException)
				{

				}
			}

			base.OnResult( new ResultObject( false ) );
			base.OnUnload();
		}

		/// <summary>
		/// Order matters: InitBrowser creates the buttons and grid wiring that PopulateBrowser and
		/// ToggleButtons dereference.
		/// </summary>
		public override void OnLoadTask()
		{
			InitBrowser();
			PopulateBrowser();
			base.SetTitle( TITLE_NAME );
			EnforceSecurity();
			base.OnLoadTask();
		}

		/// <summary>
		/// Puts the text into both the find box and _criteria, with the All domain, so the next
		/// populate searches every topic.
		/// </summary>
		private void ForceSetAllQuery(string text)
		{
			_browser.FindControl.SearchText = text;
			_browser.FindControl.UseDefaultSearchTopic();
			_criteria.Query = text;
			_criteria.QueryDomain = DocumentSearchQueryDomain.All.ToString();
		}

		/// <summary>
		/// Scan and upload stay enabled even with nothing selected; New Message also needs exactly
		/// one selected row.
		/// </summary>
		protected override void ToggleButtons( bool enableButton )
		{
			_scanButton.Enabled				= true;
			_uploadButton.Enabled			= true;
			_openButton.Enabled				= enableButton;
			_infoButton.Enabled				= enableButton;
			_saveAsButton.Enabled			= enableButton;
			_printButton.Enabled			= enableButton;
			_createMessageButton.Enabled	= enableButton && (_currentSelectedRows.Count == 1);
			_add.Enabled = enableButton;

			// determine if save as button should be disabled
			if( _currentSelectedRows.Count == 1 )
			{
				// disable for scanned docs
				_saveAsButton.Enabled = _currentSelectedRows[ 0 ].Cells[ "Type" ].Text != _ScannedDocument;
			}

			base.ToggleButtons( enableButton );
		}

		/// <summary>
		/// Column layout comes from an embedded XML resource named after the runtime type. For this
		/// class that is "&lt;namespace&gt;.Data.PagingGrid_DocumentBrowserTask.xml"; a subclass
		/// would look under its own name and namespace. The key argument is not used.
		/// </summary>
		protected override DataSet GetColumnData(string key)
		{
			Assembly assembly = Assembly.GetCallingAssembly();
			XmlTextReader xmlReader = new XmlTextReader(
				assembly.GetManifestResourceStream(GetType().Namespace + ".Data.PagingGrid_" + GetType().Name + ".xml" ) );
			DataSet ds = new DataSet();
			ds.ReadXml(xmlReader);
			xmlReader.Close();

			return ds;
		}

		protected override void EnforceSecurity()
		{
		}

		/// <summary>
		/// Builds the normal layout and then sets visibility from _isAttachToEncounter, so it must
		/// run after HandleParameters.
		/// </summary>
		protected virtual void InitBrowser()
		{
			InitBrowser( false );
			HideButtonsToAttachDocumentToEncounter();
		}

		/// <summary>
		/// Assumes the buttons already exist. In attach mode only Add and Cancel are visible;
		/// otherwise those two are hidden and the view and print buttons are shown.
		/// </summary>
		protected void HideButtonsToAttachDocumentToEncounter()
		{
			_add.Visible			 = _isAttachToEncounter;
			_cancel.Visible			 = _isAttachToEncounter;
			_openButton.Visible		 = !_isAttachToEncounter;
			_infoButton.Visible      = !_isAttachToEncounter;
			_saveAsButton.Visible    = !_isAttachToEncounter;
			_printButton.Visible     = !_isAttachToEncounter;
			_createMessageButton.Visible   = !_isAttachToEncounter;
		}

		/// <summary>
		/// The selector argument is not read here. The grid starts sorted by document ID, highest
		/// first, and every sort change triggers a full refetch, because sorting is done by the
		/// server through GetDocumentList.
		/// </summary>
		protected virtual void InitBrowser( bool selector )
		{
			PageSize = PAGE_SIZE;
			ShowAllShortcutDefault = true;

			_browser.Grid.SortedColumn = EDIT_ID_COLUMN_NAME;
			_browser.Grid.SortOrder = "DESC";
			_browser.Grid.AfterSortChanged += new EventHandler(Grid_AfterSortChanged);

			_openButton = new Button();
			_openButton.Text = "Open...";
			_openButton.Click += new EventHandler(_openButton_Click);

			_infoButton = new Button();
			_infoButton.Text = "Info...";
			_infoButton.Click += new EventHandler(_infoButton_Click);

			_saveAsButton = new Button();
			_saveAsButton.Text = "Save As...";
			_saveAsButton.Click += new EventHandler(_saveAsButton_Click);

			_printButton = new Button();
			_printButton.Text = "Print";
			_printButton.Click += new EventHandler(_printButton_Click);

			_uploadButton = new Button();
			_uploadButton.Text = "Add from File...";
			_uploadButton.Click += new EventHandler(_uploadButton_Click);

			_scanButton = new Button();
			_scanButton.Text = "Add from Scanner...";
			_scanButton.Click += new EventHandler(_scanButton_Click);

			_createMessageButton = new Button();
			_createMessageButton.Text = "New Message...";
			_createMessageButton.Click += new EventHandler(_createMessageButton_Click);
			_createMessageButton.BackColor = AppearanceManager.Colors[ "framework.button.highlight" ];
			_createMessageButton.Width = 100;

			_browser.Grid.MultilineSelectAllowed = true;
			_browser.Grid.SelectedRowsChanged += new EventHandler<Norvavo.Windows.UI.Controls.Tasks.DataEventArgs<SelectedRowsCollection>>( Grid_SelectedRowsChanged );

			// put when documents are pages in selector mode
			_add = new Button();
			_add.Text = "Add";
			_add.Click += new EventHandler( Add_Click );

			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.Click += new EventHandler( Cancel_Click );

			// Normal mode gets the view, print, delete and message buttons plus a separator;
			// attach mode gets Add and Cancel. The upload and scan buttons are appended last in
			// both.
			if ( false == _isAttachToEncounter )
			{
				AddButton( _openButton );
				AddButton( _infoButton );
				AddButton( _saveAsButton );
				AddButton( _printButton );
				AddButtons( BrowserButtons.Delete, SHORTCUT_NAME );
				AddButton( _createMessageButton );

				AddButton( new Separator() );
			}
			else
			{
				AddButton( _add );
				AddButton( _cancel );
			}
		
			AddButton( _uploadButton );
			AddButton( _scanButton );

			SetSearchTopics(typeof(Norvavo.Superbill.BrokerServer.Definition.DocumentSearchQueryDomain));
			DeleteFailMessage = DELETE_FAIL_MESSAGE;
			DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			// The status filter panel is built last; if the status-type query fails, no dropdown
			// exists but the panel is still installed.
			InitStatusFilter();
		}

		/// <summary>
		/// The delete prompt depends on the count: with 3 rows the multiple-row text reads
		/// "...delete the 3 documents...", while 0 or 1 rows keep the single-item text with its {0}
		/// placeholder unfilled here.
		/// </summary>
		private void Grid_SelectedRowsChanged( object sender, Norvavo.Windows.UI.Controls.Tasks.DataEventArgs<SelectedRowsCollection> e )
		{
			_currentSelectedRows = e.Data;
			DeleteConfirmMessage = _currentSelectedRows.Count > 1 ? string.Format( DELETE_MULITPLE_CONFIRM_MESSAGE, _currentSelectedRows.Count ) : DELETE_CONFIRM_MESSAGE;

			UpdateButtons();
		}

		/// <summary>
		/// A count of zero counts as "single", so Open, Info and Print stay enabled with nothing
		/// selected, and Save As keeps its previous state.
		/// </summary>
		private void UpdateButtons()
		{
			// only allow open, info, and print for 1 at a time
			bool canOpenSingle = _currentSelectedRows.Count < 2;
			_openButton.Enabled = canOpenSingle;
			_infoButton.Enabled = canOpenSingle;
			_printButton.Enabled = canOpenSingle;

			// message to multiple documents?
			_createMessageButton.Enabled = _currentSelectedRows.Count == 1;

			if( _currentSelectedRows.Count == 1 )
			{
				// disable for scanned docs
				_saveAsButton.Enabled = _currentSelectedRows[ 0 ].Cells[ "Type" ].Text != _ScannedDocument;
			}
			else if( _currentSelectedRows.Count > 1 )
			{
				// guilty until proven innocent
				bool hasFile = true;
				// With several rows, a single scanned document among them turns Save As off for
				// the whole selection.
				foreach( UltraGridRow row in _currentSelectedRows )
				{
					// as soon as we encounter a scanned doc, disable save as and break
					if( row.Cells[ "Type" ].Text == _ScannedDocument )
					{
						hasFile = false;
						break;
					}
				}

				_saveAsButton.Enabled = hasFile;
			}
		}

		private void InitStatusFilter()
		{
			_statusPanel.Size = new Size( 100, 32 );
			_statusPanel.Dock	= DockStyle.Top;
            (_browser as BaseBrowserControl).TabsControl = _statusPanel;

			IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
			QueryServiceResponse response = generalBroker.GetDocumentStatusTypes();

			if( response.Success )
			{
				// Works on a copy so that inserting the synthetic row leaves the response's own
				// table untouched.
				DataView dvStatusType	= response.Data.Tables[0].Copy().DefaultView;

				// Adds an "All" entry with ID 0 and sort order 0, matching the default
				// _documentStatus, so the filter can be cleared.
				DataRow row = dvStatusType.Table.NewRow();
				row["DocumentStatusTypeID"] = 0;
				row["Name"] = "All";
				row["SortOrder"] = 0;
				dvStatusType.Table.Rows.Add( row );
				// An ascending sort puts "All" ahead of entries with a larger SortOrder; the
				// initial button text at the end is taken from row 0 of this sorted view.
				dvStatusType.Sort		= "SortOrder ASC";

				Label statusLabel		= new Label();
				statusLabel.Anchor		= AnchorStyles.Top | AnchorStyles.Left;
				statusLabel.Size		= new System.Drawing.Size( 85, 22 );
				statusLabel.BorderStyle	= BorderStyle.None;
				statusLabel.Text		= "Filter by Status:";
				statusLabel.TextAlign	= ContentAlignment.MiddleLeft;
				statusLabel.Location	= new Point( 5, 10 );

				_statusPanel.Controls.Add ( statusLabel );

				_statusFilter			= new DropdownButton();
				_statusFilter.Anchor	= AnchorStyles.Top | AnchorStyles.Left;

				_statusFilter.DataSource			= dvStatusType;
				_statusFilter.DisplayMember		    = "Name";
				_statusFilter.ValueMember		    = "DocumentStatusTypeID";

				_statusFilter.HighlightColor		= Color.FromArgb( 207, 212, 218 );
				_statusFilter.Size					= new Size( 70, 22 );
				_statusFilter.ButtonTextAlign		= ContentAlignment.MiddleLeft;
				_statusFilter.Location				= new Point( statusLabel.Right - 1, statusLabel.Top );

				_statusFilter.OnButtonClicked			+= new EventHandler(StatusList_OnButtonClicked);
				_statusFilter.OnSelectionChangeCommitted += new EventHandler(StatusList_OnSelectionChangeCommitted);

				_statusPanel.Controls.Add(_statusFilter);
				_statusFilter.ButtonText = Convert.ToString( dvStatusType[0][_statusFilter.DisplayMember] );
				_statusFilter.BringToFront();
			}
			else
			{
				// On failure _statusFilter stays null and the panel shows nothing.
				ExceptionHandler.HandleServiceResponseError( response, "", false );
			}
		}

		/// <summary>
		/// Builds an XML map from extension to local type description, such as &lt;ROOT&gt;&lt;F
		/// Ext="pdf" Type="..."/&gt;...&lt;F Type="..."/&gt;&lt;/ROOT&gt;, where the last element
		/// has no Ext and carries GetFileType(""). Any failure is reported and yields an empty
		/// string.
		/// </summary>
		private string GetClientExtensions()
		{
			try
			{
				QueryServiceResponse response = _dms.GetDocumentExtensionList(_practiceID);
				if( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response, "", false );
					return "";
				}

				DataTable extensionList = response.Data.Tables[0];

				XmlDocument doc = new XmlDocument();
				XmlElement rootElement = doc.CreateElement("ROOT");
				doc.AppendChild(rootElement);

				foreach(DataRow row in extensionList.Rows)
				{
					// build extension element
					string ext = Convert.ToString( row[0] );

					// skip over bad extensions (like '.' on MSSQL)
					if( ext == string.Empty )
					{
						continue;
					}

					XmlElement extElement = doc.CreateElement("F");
					extElement.SetAttribute("Ext", ext);
					extElement.SetAttribute("Type", GetFileType(ext));

					// add extension element
					rootElement.AppendChild(extElement);
				}

				// for other filetype (no extension)
				XmlElement extElementDefault = doc.CreateElement("F");
				// Catch-all entry for rows whose extension matched none of the listed ones.
				extElementDefault.SetAttribute("Type", GetFileType(""));
				rootElement.AppendChild(extElementDefault);

				return doc.OuterXml;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return "";
			}
		}

		/// <summary>
		/// Returns null after reporting any failure. On success, the server table gains two display
		/// columns computed on this machine.
		/// </summary>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			try
			{
				QueryServiceResponse serviceResponse;

				// Type text is worked out here from the local registry, so when the grid sorts on
				// Type the client's extension-to-description map is sent with the request.
				if( _browser.Grid.SortedColumn == "Type" )
				{
					string clientExtensionList = GetClientExtensions();
					serviceResponse = _dms.GetDocumentList(_practiceID, this._documentStatus, _criteria, _browser.Grid.SortedColumn, _browser.Grid.SortOrder, clientExtensionList);
				}
				else
				{
					// show everything
					serviceResponse = _dms.GetDocumentList(_practiceID, this._documentStatus, _criteria, _browser.Grid.SortedColumn, _browser.Grid.SortOrder);
				}

				if( !serviceResponse.Success )
				{
					ExceptionHandler.HandleServiceResponseError( serviceResponse, "", false );
					return null;
				}

				DataTable newTable = serviceResponse.Data.Tables[0];
				// These columns do not come from the server; each row is filled below from
				// DocumentTypeID, Ext and SizeInBytes.
				newTable.Columns.Add("Type", typeof(string));
				newTable.Columns.Add("FormattedSize", typeof(string));
				foreach(DataRow row in newTable.Rows)
				{
					row["Type"] = GetDocumentRowType(row);
					row["FormattedSize"] = GetFormattedSize((decimal)row["SizeInBytes"]);
				}

				return serviceResponse;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
		}

		/// <summary>
		/// File rows get a registry description of their extension, scan rows get the
		/// scanned-document label, and any other type ID gives an empty string.
		/// </summary>
		private string GetDocumentRowType(DataRow row)
		{
			// by default nothing
			string type = "";

			DocumentType documentType = GetDocumentType((int)row["DocumentTypeID"]);
			if( DocumentType.File == documentType )
			{
				// given a type, look up description in registry
				type = GetFileType(Convert.ToString(row["Ext"]));
			}
			else if( DocumentType.Scan == documentType )
			{
				type = _ScannedDocument;
			}

			return type;
		}

		/// <summary>
		/// Divides down with integer math. 5,000,000 bytes becomes 4882 KB, then one more division
		/// gives 4, so the result is "4 MB". 500 bytes becomes 0 KB, which is raised to 1, so the
		/// result is "1 KB". Only exactly 0 bytes gives "0 KB". The byte count must fit in an int,
		/// because Convert.ToInt32 throws OverflowException above int.MaxValue.
		/// </summary>
		internal static string GetFormattedSize( decimal sizeInBytes )
		{
			if( sizeInBytes == 0 )
			{
				return "0 KB";
			}

			int sizeInKB = Convert.ToInt32(sizeInBytes);
			sizeInKB = sizeInKB / 1024;
			int sizeIndex = 0;
			while( sizeInKB >= 1024 && sizeIndex < SIZE_LABELS.Length )
			{
				sizeIndex++;
				sizeInKB = sizeInKB / 1024;
			}
			if( sizeInKB == 0 )
			{
				sizeInKB = 1;
			}

			return sizeInKB + " " + SIZE_LABELS[sizeIndex];
		}

		/// <summary>
		/// Enum.Parse accepts a numeric string even when no member has that value, so an unknown ID
		/// comes back as an unnamed enum value. Callers then match neither File nor Scan and do
		/// nothing.
		/// </summary>
		private DocumentType GetDocumentType(int documentTypeID)
		{
			return (DocumentType)Enum.Parse(typeof(DocumentType), documentTypeID.ToString());
		}

		/// <summary>
		/// Utilizes the client's registry to get the name
		/// of the file.  For example, gif files are associated
		/// with Paint so it should return "Paint Picture".  
		/// </summary>
		/// <param name="fileExtension">Pass extension without the '.' character.</param>
		/// <returns>Nice description of the file.  If none found, then returns given fileExtension.</returns>
		private string GetFileType(string fileExtension)
		{
			// how is it associated with client (eg. Paint, Word, etc.)
			string tempInfo = "";
			// Two-step lookup under HKEY_CLASSES_ROOT: the ".ext" key's default value names a
			// class key, and that key's default value is the description. For example, an
			// unregistered "gif" returns "GIF File".
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("." + fileExtension);
			if (regKey != null )
			{
				tempInfo = (string)regKey.GetValue("", "");
			}
			if (tempInfo == "")
			{
				if (fileExtension.Length > 0)
					return fileExtension.ToUpper() + " File";
				else
					return "File";
			}

			// given a key provide the long description
			regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(tempInfo);
			if (regKey != null )
			{
				tempInfo = (string)regKey.GetValue("", "");
			}
			if (tempInfo == "")
			{
				if (fileExtension.Length > 0)
					return fileExtension.ToUpper() + " File";
				else
					return "File";
			}

			return tempInfo;
		}

		/// <summary>
		/// Deletes each selected row's document through a new broker, walking the selection from
		/// last to first. The response it returns is always marked successful; the args are not
		/// used.
		/// </summary>
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			int dmsDocumentID = -1;

			for( int i = this._currentSelectedRows.Count; i > 0; i-- )
			{
				dmsDocumentID = Convert.ToInt32( this._currentSelectedRows[i - 1].Cells[ EDIT_ID_COLUMN_NAME ].Text );
				IDMSBroker dmsBrokerForFileDeletion	= BrokerFactory.GetDMSBroker();
				dmsBrokerForFileDeletion.DeleteDocument(dmsDocumentID);
			}

			UpdateServiceResponse serviceResponse = new UpdateServiceResponse();
			serviceResponse.Success = true;

			return serviceResponse;
		}

		/// <summary>
		/// Opens the modal detail task. In Edit mode it carries the focused row's ID; in Add mode
		/// it carries the Unattached add mode.
		/// </summary>
		private void StartDocumentDetailTask( DocumentDetailEditMode editMode, bool attachToEncounter = false )
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("EditMode", editMode);
			parameters.Add("EditPermissions", new SecurityPermissions(SecurityPermission.TaskDictionaryChangeTerms));
			parameters.Add("PracticeID", _practiceID);

			// only attach document to encounters
			if( _recordType == DMSRecordType.Encounter )
			{
				// Only encounter records pass the attach flag; for every other record type it is
				// forced to false so that the handler choice below depends on the record type
				// alone.
				parameters.Add("AttachToEncounter", attachToEncounter);
			}
			else
			{
				attachToEncounter = false;
			}

			parameters.Add( "RecordId", _recordID );
			parameters.Add( "RecordType", _recordType );

			if( editMode == DocumentDetailEditMode.Edit )
			{
				parameters.Add("DMSDocumentId", SelectedDMSDocumentID);
			}
			else
			{
				parameters.Add( "AddMode", DocumentDetailAddMode.Unattached );
			}

			TaskRequest request = new TaskRequest("Document Detail");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;

			// An attach returns to the encounter container. Payment and Patient records notify the
			// container for their type. Anything else, including an encounter opened without
			// attaching, just refreshes the list on success.
			if ( attachToEncounter )
			{
				request.ResultHandler = new TaskResultHandler( Event_DocumentDetail_AttachEncounterResult );
			}
			else if( _recordType == DMSRecordType.Payment )
			{
				request.ResultHandler = new TaskResultHandler( Event_DocumentDetail_AttachPaymentResult );
			}
			else if( _recordType == DMSRecordType.Patient )
			{
				request.ResultHandler = new TaskResultHandler( Event_DocumentDetail_AttachPatientResult );
			}
			else
			{
				request.ResultHandler = new TaskResultHandler( Event_DocumentDetail_Result );
			}

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// Modal scan task; a successful result refreshes the list through the same handler that
		/// the detail task uses.
		/// </summary>
		private void StartDocumentScanTask()
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add( "PracticeID", _practiceID );
			parameters.Add( "AddMode", DocumentDetailAddMode.Unattached );

			TaskRequest request = new TaskRequest("Document Scan");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(this.Event_DocumentDetail_Result);

			this.OnSwitchTo(request);
		}

		private void StartDocumentDownloadTask( string documentName, ICollection fileRequestInfo, TaskResultHandler resultHandler )
		{
			TaskRequest request = OpenDocumentTaskRequestBuilder.BuildDocumentDownloadTaskRequest( documentName, fileRequestInfo, resultHandler );
			this.OnSwitchTo( request );
		}

		private void StartDocumentScanDetailTask( int dmsDocumentId )
		{
			TaskRequest request = OpenDocumentTaskRequestBuilder.BuildDocumentScanDetailTaskRequest( _practiceID, dmsDocumentId, 0, new TaskResultHandler( this.Event_DocumentDetail_Result ) );
			this.OnSwitchTo( request );
		}

		/// <summary>
		/// Builds a modal transfer request that uploads an edited local file back into its existing
		/// document. The request is queued rather than started directly.
		/// </summary>
		private void StartDocumentUploadTask( DataSet documentInfo, string documentName, ICollection fileRequestInfo )
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("TransferMode", DocumentTransferMode.UploadExistingDocument);
			parameters.Add("DocumentInfoDataSet", documentInfo);
			parameters.Add( DELETE_COLUMN_NAME, documentName, true );
			parameters.Add("FileRequestInfo", fileRequestInfo, true );

			TaskRequest request = new TaskRequest("Document Transfer");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			// ResultHandler starts unset, and Delegate.Combine with null gives back the new
			// handler alone.
			request.ResultHandler = (TaskResultHandler)Delegate.Combine(request.ResultHandler, new TaskResultHandler(Event_DocumentUpload_Result));

			_uploadTasks.Add(request);
			MethodInvoker method = new MethodInvoker(StartUpload);
			// Control.Invoke runs StartUpload on the thread that owns the browser control,
			// whatever thread raised the file-modified event that led here.
			_browser.Invoke(method);
		}

		/// <summary>
		/// Drains every queued request under the list lock and then clears the queue, so each
		/// request is switched to once.
		/// </summary>
		private void StartUpload()
		{
            lock(_uploadTasks)
			{
				foreach (TaskRequest request in _uploadTasks)
				{
					this.OnSwitchTo(request);
				}
				_uploadTasks.Clear();
			}
		}

		/// <summary>
		/// Uses the focused row, not the selection. The document ID is passed as text under a
		/// GUID-named key, and the messages task opens modeless so the browser stays usable.
		/// </summary>
		private void OpenCreateMessageTask()
		{
			DataRowView rowView = _browser.Grid.BindingContext[_browser.Grid.DataSource].Current as DataRowView;

			TaskRequest taskRequest = new TaskRequest( "messages-task" );
			taskRequest.RequestMode = RequestMode.Modeless;

			GeneralParameters parameters = new GeneralParameters();
			parameters.Add( "MessageEntityReferenceGuid", rowView[EDIT_ID_COLUMN_NAME].ToString() );
			parameters.Add( "MessageEntityReferenceType", MessageEntityReferenceType.Document );
			taskRequest.Parameters = parameters;

			this.OnSwitchTo( taskRequest );
		}

		/// <summary>
		/// Fetches the document detail and opens it only when it has exactly one file row; zero or
		/// several rows are reported and the method stops.
		/// </summary>
		private void OpenFile( DataRowView row )
		{
			int documentID = (int)row[EDIT_ID_COLUMN_NAME];

			DataSet documentInfo = _dms.GetDocumentDetail(documentID);
			DataTable fileInfoDT = documentInfo.Tables["DocumentFileInfo"];
			if (fileInfoDT.Rows.Count < 1)
			{
				ExceptionHandler.HandleException( string.Format( "Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID ) );
				return;
			}
			if (fileInfoDT.Rows.Count > 1)
			{
				ExceptionHandler.HandleException( string.Format( "Sorry, this document ({0}) appears to store more than one actual document and cannot be opened.", documentID ) );
				return;
			}
			DataRow fileInfoDataRow = fileInfoDT.Rows[0];
			OpenFile( documentID, fileInfoDataRow, (string)documentInfo.Tables[ SHORTCUT_NAME ].Rows[0][ DELETE_COLUMN_NAME ] );
		}

		/// <summary>
		/// Registers the download target before the download starts, so the open and upload
		/// handlers can find its row and temp folder by path.
		/// </summary>
		private void OpenFile( int dmsDocumentID, DataRow fileInfoDataRow, string documentName )
		{
			string originalFilename = fileInfoDataRow["OriginalFilename"].ToString();
			Guid fileGuid = (Guid)fileInfoDataRow["DMSFileInfoKey"];
			int fileID = (int)fileInfoDataRow["DMSFileInfoID"];
			decimal sizeInBytes = (decimal)fileInfoDataRow["SizeInBytes"];

			// A GUID-named temp folder per open keeps paths unique; without it, opening the same
			// document twice would make _fileInfo.Add throw on a duplicate key.
			TempFolder tempFolder = new TempFolder(Guid.NewGuid().ToString());
			string documentPath = tempFolder.GetTempFileUsingFileName(originalFilename);
			_fileInfo.Add(documentPath, new DocumentInfo(fileInfoDataRow, tempFolder));

			ArrayList directoryPaths = null;
			// Several opened copies of one file share a single path list under the file GUID.
			if (_guidToDirectory.ContainsKey(fileGuid))
			{
				directoryPaths = (ArrayList)_guidToDirectory[fileGuid];
			}
			else
			{
				directoryPaths = new ArrayList();
				_guidToDirectory.Add(fileGuid,directoryPaths);
			}
			directoryPaths.Add(documentPath);

			FileRequestInfo fileRequestInfo = FileRequestInfo.CreateFileDownloadRequestInfo( dmsDocumentID, fileID, fileGuid, sizeInBytes, documentPath );
			ArrayList fileRequestInfoList = new ArrayList();
			fileRequestInfoList.Add( fileRequestInfo );

			StartDocumentDownloadTask( documentName, fileRequestInfoList, Event_DocumentDownload_Result_Open );
		}

		private void OpenScan( int dmsDocumentId )
		{
			StartDocumentScanDetailTask(dmsDocumentId);
		}

		/// <summary>
		/// One item asks for a file name; several ask for a folder. After OK, a single download
		/// task is built with each document's file downloads, each followed by a "TargetFilename"
		/// marker that the save handler uses to group them.
		/// </summary>
		private void SaveToDisk( Dictionary<DataRowView, DocumentType> items )
		{
			DialogResult saveDialogResult = DialogResult.Cancel;

			string selectedPath = string.Empty;

			// no valid items to save
			if (items.Count < 1)
			{
				ExceptionHandler.HandleException("Sorry, this document does not appear to have been saved properly. It contains no files.");
				return;
			}

			// 1 item/file so don't want folder path
			if (1 == items.Count)
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				DataRowView listRow = null;
				DocumentType documentType = DocumentType.File;
				foreach (KeyValuePair<DataRowView, DocumentType> pair in items)
				{
					listRow = pair.Key;
					documentType = pair.Value;

					// there should only be one item in this dictionary, so get out of here
					break;
				}
				// The suggested name is the document name made legal for the file system, plus the
				// stored extension for files or ".tiff" for scans, which are saved as merged
				// TIFFs.
				saveFileDialog.FileName = 
					documentType == DocumentType.File ? DocumentSavingHelper.GetLegalFilename((string)listRow[DELETE_COLUMN_NAME]) + "." + listRow["Ext"] : DocumentSavingHelper.GetLegalFilename((string)listRow[DELETE_COLUMN_NAME]) + ".tiff";


				saveDialogResult = saveFileDialog.ShowDialog();
				selectedPath = saveFileDialog.FileName;
			}// many items/files, so want folder path
			else 
			{
				FolderBrowserDialog folderSelectionDialog = new FolderBrowserDialog();
				saveDialogResult = folderSelectionDialog.ShowDialog();
				selectedPath = folderSelectionDialog.SelectedPath;
			}

			if (saveDialogResult == DialogResult.OK)
			{
				int documentID = -1;
				DataSet documentInfo = new DataSet();
				List<string> desiredFilePaths = new List<string>();
				List<FileRequestInfo> fileRequestInfoList = new List<FileRequestInfo>();
				string documentName = string.Empty;

				// loop through all items, 1 file or many
				foreach(KeyValuePair<DataRowView, DocumentType> pair in items )
				{
					DocumentType documentType = pair.Value;
					documentID = (int)pair.Key[EDIT_ID_COLUMN_NAME];
					documentInfo = _dms.GetDocumentDetail(documentID);
					documentName = documentType == DocumentType.File ?
                        DocumentSavingHelper.GetLegalFilename((string)pair.Key[DELETE_COLUMN_NAME]) + "." + pair.Key["Ext"] : DocumentSavingHelper.GetLegalFilename((string)pair.Key[DELETE_COLUMN_NAME]) + ".tiff";

					// In the single-item case the chosen path is used as it stands; with several
					// items the name is joined to the chosen folder.
					string filePath = items.Count > 1 ? selectedPath + "\\" + documentName : selectedPath;

					// if more than one file selected make sure target doesn't exists
					if (items.Count > 1)
					{
						// 0 is only a placeholder so we don't get a ".(0)["  format in our file names
						int iCopyIndex = 1;

						FileInfo info = new FileInfo(filePath);

						// Picks a free name on disk that this batch has not taken: if
						// "C:\Out\Report.pdf" exists, the next tries are "Report(1).pdf",
						// "Report(2).pdf" and so on. Number 9999 uses a GUID instead, and after
						// that the loop stops.
						while ((File.Exists(filePath) || desiredFilePaths.Contains(filePath)) && iCopyIndex < 10000)
						{
							string iDisplayCopyNumber = iCopyIndex <= 9998 ? iCopyIndex.ToString() : Guid.NewGuid().ToString();

							filePath = info.FullName.Replace(info.Extension, string.Empty) + "(" + iDisplayCopyNumber + ")" + info.Extension;

							++iCopyIndex;
						}
					}

					DataTable fileInfoDT = documentInfo.Tables["DocumentFileInfo"];
					foreach (DataRow fileInfoDataRow in fileInfoDT.Rows)
					{
						// Added once per file row, so a multi-page scan records its target path
						// several times; this only affects the duplicate check above.
						desiredFilePaths.Add(filePath);

						// Scan pages go to separate temp files so they can be merged later; a
						// plain file downloads straight to its target.
						string tempTargetFilePath = pair.Value == DocumentType.Scan ? ResourceLoader.GetTempFileName() : filePath;

						FileRequestInfo fileRequestInfo = FileRequestInfo.CreateFileDownloadRequestInfo( documentID, (int)fileInfoDataRow["DMSFileInfoID"], (Guid)fileInfoDataRow["DMSFileInfoKey"], (decimal)fileInfoDataRow["SizeInBytes"], tempTargetFilePath);
						fileRequestInfoList.Add(fileRequestInfo);
					}

					FileRequestInfo fileName = FileRequestInfo.CreateFileMetaDataRequestInfo("TargetFilename", filePath);
					fileRequestInfoList.Add(fileName);
				}


				// The task gets the name of the last item processed as its display name, even when
				// several are saved.
				StartDocumentDownloadTask( documentName, fileRequestInfoList, Event_DocumentDownload_Result_Save );
			}
		}

		/// <summary>
		/// Needs exactly one file row. The file downloads to a global temp file with the stored
		/// extension, so the shell can find a print verb for that type.
		/// </summary>
		private void SaveFileForPrinting( DataRowView listRow )
		{
			int documentID = (int)listRow[EDIT_ID_COLUMN_NAME];

			DataSet documentInfo = _dms.GetDocumentDetail(documentID);
			DataTable fileInfoDT = documentInfo.Tables["DocumentFileInfo"];
			if (fileInfoDT.Rows.Count < 1)
			{
				ExceptionHandler.HandleException( string.Format( "Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID ) );
				return;
			}
			if (fileInfoDT.Rows.Count > 1)
			{
				ExceptionHandler.HandleException( string.Format( "Sorry, this document ({0}) appears to store more than one actual document and cannot be saved.", documentID ) );
				return;
			}

			DataRow fileInfoDataRow = fileInfoDT.Rows[0];

			string tempFilename = TempFolder.Global.GetTempFileName( fileInfoDataRow["Ext"].ToString() );

			FileRequestInfo fileRequestInfo = FileRequestInfo.CreateFileDownloadRequestInfo( documentID, (int)fileInfoDataRow["DMSFileInfoID"], (Guid)fileInfoDataRow["DMSFileInfoKey"], (decimal)fileInfoDataRow["SizeInBytes"], tempFilename );

			ArrayList fileRequestInfoList = new ArrayList();
			fileRequestInfoList.Add( fileRequestInfo );

			StartDocumentDownloadTask( (string) documentInfo.Tables[ SHORTCUT_NAME ].Rows[0][ DELETE_COLUMN_NAME ], fileRequestInfoList, Event_DocumentDownload_Result_PrintFile );
		}

		/// <summary>
		/// Needs at least one file row. Every page downloads to its own temp file, and the scanner
		/// settings travel as "ScanInfo" metadata for the print-scan handler.
		/// </summary>
		private void SaveScanForPrinting( DataRowView listRow )
		{
			int documentID = (int)listRow[EDIT_ID_COLUMN_NAME];

			DataSet documentInfo = _dms.GetDocumentDetail(documentID);
			DataTable fileInfoDT = documentInfo.Tables["DocumentFileInfo"];
			if (fileInfoDT.Rows.Count < 1)
			{
				ExceptionHandler.HandleException( string.Format( "Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", documentID ) );
				return;
			}

			string documentName = (string) documentInfo.Tables[ SHORTCUT_NAME ].Rows[0][ DELETE_COLUMN_NAME ];

			ArrayList fileRequestInfoList = new ArrayList();

			XmlDocument scanInfo = new XmlDocument();
			// Uses the list row's Properties XML when present; a null value or an empty document
			// falls back to the default scan settings.
			if( DBNull.Value != listRow["Properties"] )
			{
				scanInfo.LoadXml( listRow["Properties"].ToString() );
			}
			if( scanInfo.DocumentElement == null )
			{
				scanInfo = DocumentPrintingHelper.GetDefaultScanInfo();
			}

			foreach (DataRow fileInfoDataRow in fileInfoDT.Rows)
			{
				FileRequestInfo fileRequestInfo = FileRequestInfo.CreateFileDownloadRequestInfo( documentID, (int)fileInfoDataRow["DMSFileInfoID"], (Guid)fileInfoDataRow["DMSFileInfoKey"], (decimal)fileInfoDataRow["SizeInBytes"], ResourceLoader.GetTempFileName() );
				fileRequestInfoList.Add( fileRequestInfo );
			}

			FileRequestInfo fileName = FileRequestInfo.CreateFileMetaDataRequestInfo("ScanInfo", scanInfo);
			fileRequestInfoList.Add(fileName);


			StartDocumentDownloadTask( documentName, fileRequestInfoList, Event_DocumentDownload_Result_PrintScan );
		}

		/// <summary>
		/// Acts on the focused row. Files download and open locally; scans open in the scan detail
		/// task. Errors are reported and the cursor is always reset.
		/// </summary>
		private void OpenDocument()
		{
			try
			{
				if ( _browser.Grid.BindingContext[_browser.Grid.DataSource].Position >= 0
					&& _browser.Grid.BindingContext[_browser.Grid.DataSource].Current != null )
				{
					Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					DataRowView rowView = _browser.Grid.BindingContext[_browser.Grid.DataSource].Current as DataRowView;
					DocumentType documentType = GetDocumentType((int)rowView["DocumentTypeID"]);
					if( DocumentType.File == documentType )
					{
						OpenFile( rowView );
					}
					else if( DocumentType.Scan == documentType )
					{
						OpenScan( SelectedDMSDocumentID );
					}
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Needs a focused row, but saves every selected row. The rows are keyed by their
		/// DataRowView along with the type that decides the naming and merging.
		/// </summary>
		private void SaveDocument()
		{
			try
			{
				if ( _browser.Grid.BindingContext[_browser.Grid.DataSource].Position >= 0
					&& _browser.Grid.BindingContext[_browser.Grid.DataSource].Current != null )
				{
					Dictionary<DataRowView, DocumentType> items = new Dictionary<DataRowView, DocumentType>();
					Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

					// step through all selected items convert to a DataRowView
					foreach( UltraGridRow selectedRow in this._currentSelectedRows )
					{
						DataRowView rowView = selectedRow.ListObject as DataRowView;
						DocumentType documentType = GetDocumentType((int)rowView["DocumentTypeID"]);

						items.Add( rowView, documentType );
					}

					SaveToDisk( items );
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Files download to a temp file and are shell-printed; scans go to the printing wizard
		/// task instead.
		/// </summary>
		private void PrintDocument()
		{
			try
			{
				if ( _browser.Grid.BindingContext[_browser.Grid.DataSource].Position >= 0
					&& _browser.Grid.BindingContext[_browser.Grid.DataSource].Current != null )
				{
					Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					DataRowView rowView = _browser.Grid.BindingContext[_browser.Grid.DataSource].Current as DataRowView;
					DocumentType documentType = GetDocumentType((int)rowView["DocumentTypeID"]);
					if( DocumentType.File == documentType )
					{
						SaveFileForPrinting( rowView );
					}
					else if( DocumentType.Scan == documentType )
					{
						PrintScanDocument( rowView );
					}
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void PrintScanDocument( DataRowView documentInfo )
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add( EDIT_ID_COLUMN_NAME, (int)documentInfo[EDIT_ID_COLUMN_NAME], true );

			TaskRequest request = new TaskRequest("Document Printing Wizard");
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// The dialog caption is the active form's title, or the application name when no form is
		/// active.
		/// </summary>
		private bool Confirm(string prompt)
		{
			DialogResult result;
			result = MessageBox.Show(
				prompt,
				Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
				MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Reads the focused row. Files open the detail task in Edit mode; scans open the scan
		/// detail task.
		/// </summary>
		private void ShowInfo()
		{
			DataRowView rowView = _browser.Grid.BindingContext[_browser.Grid.DataSource].Current as DataRowView;
			DocumentType documentType = GetDocumentType((int)rowView["DocumentTypeID"]);
			if( DocumentType.File == documentType )
			{
				StartDocumentDetailTask( DocumentDetailEditMode.Edit );
			}
			else if( DocumentType.Scan == documentType )
			{
				StartDocumentScanDetailTask( SelectedDMSDocumentID );
			}
		}

		private void UpdateDocumentsList()
		{
			PopulateBrowser();
		}

		/// <summary>
		/// Writes every source image into one multipage TIFF and then deletes the sources. The
		/// first image starts the file with MultiFrame, each later one is appended as a page, and
		/// Flush closes it. At least one source is needed, because the later pages and the flush go
		/// through the first page's bitmap.
		/// </summary>
		public void SaveImagesToMultipageTiff( ArrayList sourceFiles, string targetFilename )
		{
			Bitmap oPicture = null;
			ImageCodecInfo codecInfo = null;
			foreach( ImageCodecInfo codecTemp in ImageCodecInfo.GetImageEncoders() )
			{
				if (codecTemp.MimeType == "image/tiff")
				{
					codecInfo = codecTemp;
					break;
				}
			}

			System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.SaveFlag;
			EncoderParameters eps = new EncoderParameters(1);

			eps.Param[0] = new EncoderParameter(encoder, (long) EncoderValue.MultiFrame);

			bool processTIFF = true;
			foreach( string filePath in sourceFiles )
			{
				if (processTIFF)
				{
					// Image.FromFile keeps the file locked, so this bitmap is disposed before the
					// deletion loop below.
					oPicture = (Bitmap)Image.FromFile(filePath);
					oPicture.Save(targetFilename, codecInfo, eps);
					processTIFF = false;
				}
				else 
				{
					eps.Param[0] = new EncoderParameter(encoder, (long) EncoderValue.FrameDimensionPage);
					Bitmap newPage = (Bitmap)Image.FromFile(filePath);
					oPicture.SaveAdd( newPage, eps);
					newPage.Dispose();
				}
			}
			eps.Param[0] = new EncoderParameter(encoder, (long) EncoderValue.Flush);
			oPicture.SaveAdd(eps);
			oPicture.Dispose();

			// An IOException ends the deletion loop, so the source files after it stay on disk.
			try 
			{
				foreach( string filePath in sourceFiles )
					System.IO.File.Delete(filePath);
			}
			catch (IOException)
			{                
			}
		}

		/// <summary>
		/// Returns the first encoder whose MIME type equals the argument exactly; when none matches
		/// it throws.
		/// </summary>
		public ImageCodecInfo GetCodec(string mimeType)
		{
			foreach( ImageCodecInfo encoder in ImageCodecInfo.GetImageEncoders() )
			{
				if (encoder.MimeType.Equals(mimeType))
				{
					return encoder;
				}
			}
			throw new Exception(mimeType + " mime type not found in ImageCodecInfo");
		}

		/// <summary>
		/// Builds a compression parameter that selects CCITT Group 4 encoding.
		/// </summary>
		public static EncoderParameter GetGroup4Parameter()
		{
			return new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
		}
		#region Event listeners

        /// <summary>
        /// Refreshes the grid only when the child task reports success.
        /// </summary>
        private void Event_DocumentDetail_Result( object sender, ResultEventArgs args )
        {
            if( args.ResultObject.Success )
            {
                UpdateDocumentsList();
            }
        }

		/// <summary>
		/// Tells the container that its encounter documents changed and closes this browser;
		/// without a container, a success leaves the browser open.
		/// </summary>
		private void Event_DocumentDetail_AttachEncounterResult(object sender, ResultEventArgs args)
		{
			if (args.ResultObject.Success && null != _documentContainer )
			{
				_documentContainer.ChangeDocumentList(DMSRecordType.Encounter);
				this.Close();
			}
		}

		private void Event_DocumentDetail_AttachPaymentResult(object sender, ResultEventArgs args)
		{
			if (args.ResultObject.Success && null != _documentContainer )
			{
				_documentContainer.ChangeDocumentList(DMSRecordType.Payment);
				this.Close();
			}
		}

		private void Event_DocumentDetail_AttachPatientResult(object sender, ResultEventArgs args)
		{
			if (args.ResultObject.Success && null != _documentContainer )
			{
				_documentContainer.ChangeDocumentList(DMSRecordType.Patient);
				this.Close();
			}
		}

		/// <summary>
		/// The first request's target path is the key registered by OpenFile. If it is still known,
		/// the file is opened and watched so that edits can be offered for upload. The list
		/// refreshes on success either way.
		/// </summary>
		private void Event_DocumentDownload_Result_Open(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
			ArrayList fileRequestInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
			FileDownloadRequestInfo fileDownloadRequestInfo = (FileDownloadRequestInfo)fileRequestInfo[0];
			string filePath = fileDownloadRequestInfo.TargetFilePath;
			if (resultObject.Success && _fileInfo.ContainsKey(filePath) )
			{
				FileDocumentHelper helper = new FileDocumentHelper( filePath );
				DocumentInfo doc = (DocumentInfo)_fileInfo[filePath];
				doc.DocumentHelper = helper;
				helper.FileModified += new EventHandler( Event_FileDocument_FileModified );
				helper.OpenDocument( );
			}
			if( args.ResultObject.Success )
			{
				UpdateDocumentsList();
			}
		}

		/// <summary>
		/// Collects download paths until each "TargetFilename" marker. When the first collected
		/// path differs from the target, the paths are temp scan pages and get merged into a TIFF
		/// at the target. A plain file already landed on its target, so nothing more is done. For
		/// example, three temp pages followed by "C:\Out\Scan.tiff" produce one three-page file.
		/// </summary>
		private void Event_DocumentDownload_Result_Save(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
			ArrayList fileRequestInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
			if (resultObject.Success)
			{
				ArrayList fileNames = new ArrayList();
				string targetFilename = string.Empty;
				foreach(FileRequestInfo info in fileRequestInfo)
				{
					if( (info as FileDownloadRequestInfo) != null )
					{
						fileNames.Add(((FileDownloadRequestInfo)info).TargetFilePath);
					}
					else if((info as FileMetaDataRequestInfo) != null)
					{

						if(((FileMetaDataRequestInfo)info).Type.ToString() == "TargetFilename")
						{
							targetFilename = ((FileMetaDataRequestInfo)info).MetaData.ToString();

							if(fileNames[0].ToString() != targetFilename)
							{
								SaveImagesToMultipageTiff(fileNames,targetFilename);
								targetFilename = string.Empty;
							}

							fileNames.Clear();
						}
					}
				}
			}
		}

		/// <summary>
		/// Prints the first downloaded file with the first shell verb whose upper-cased text starts
		/// with "PRINT". The temp file is queued for deletion on unload whether or not printing
		/// started.
		/// </summary>
		private void Event_DocumentDownload_Result_PrintFile(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
			ArrayList fileRequestInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
			if (resultObject.Success)
			{
				string fileToPrint = string.Empty;

				foreach(FileRequestInfo info in fileRequestInfo)
				{
					if ( info as FileDownloadRequestInfo != null )
					{
						fileToPrint = (( FileDownloadRequestInfo ) info ).TargetFilePath;
						break;
					}
				}

				ProcessStartInfo psi = new ProcessStartInfo(fileToPrint);

				string printVerb = string.Empty;
				foreach( string verb in psi.Verbs )
				{
					if (verb.ToUpper().StartsWith("PRINT"))
					{
						printVerb = verb;
						break;
					}
				}
				
				if( printVerb.Length > 0 )
				{
					psi.Verb = printVerb;
					Process.Start( psi );
				}
				else
				{
					MessageBox.Show("Sorry, the document could not be printed. Please save it and print it from your computer.");
				}

				_filesToDelete.Add( fileToPrint );
			}
		}

		/// <summary>
		/// Every page is queued for deletion on unload. Without "ScanInfo" metadata it cannot
		/// print; otherwise the printer cache is cleared once and each page is printed in order
		/// using those settings.
		/// </summary>
		private void Event_DocumentDownload_Result_PrintScan(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
			ArrayList fileRequestInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
			if (resultObject.Success)
			{
				ArrayList pagePaths = new ArrayList();
				XmlDocument scanInfo = null;

				foreach(FileRequestInfo info in fileRequestInfo)
				{
					if( (info as FileDownloadRequestInfo) != null )
					{
						pagePaths.Add(((FileDownloadRequestInfo)info).TargetFilePath);
						_filesToDelete.Add(((FileDownloadRequestInfo)info).TargetFilePath);
					}
					else if( (info as FileMetaDataRequestInfo) != null && ((FileMetaDataRequestInfo)info).Type.ToString() == "ScanInfo" )
					{
						scanInfo = ((FileMetaDataRequestInfo)info).MetaData as XmlDocument;
					}
				}

				if( scanInfo == null )
				{
					MessageBox.Show("Sorry, the system could not print this document as scanner information was not saved along with the document.");
					return;
				}

				PrinterCache.Instance.ClearCache();
				foreach( string pagePath in pagePaths )
				{
					DocumentPrintingHelper.PrintScannedDocumentPage( scanInfo, pagePath, Control );
				}
			}
		}

		/// <summary>
		/// Reads the file key from the row after the upload. Every local path opened under the key
		/// sent in the request is pointed at that key, and the path list is moved to it in
		/// _guidToDirectory. The list refreshes on success.
		/// </summary>
		private void Event_DocumentUpload_Result(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;
			ArrayList fileRequestInfo = new ArrayList((ICollection)resultObject.Hashtable["FileRequestInfo"]);
			FileUploadRequestInfo fileUploadRequestInfo = (FileUploadRequestInfo)fileRequestInfo[0];
			string filePath = fileUploadRequestInfo.SourceFilePath;
			if (resultObject.Success && _fileInfo.ContainsKey(filePath) )
			{
				DataRow row = ((DocumentInfo)_fileInfo[fileUploadRequestInfo.SourceFilePath]).Row;
				Guid fileInfoKey = (Guid)row["DMSFileInfoKey"];
				Guid uploadGuid = (Guid)fileUploadRequestInfo.DMSFileInfoKey;
				ArrayList directoryPaths = (ArrayList)_guidToDirectory[uploadGuid];
				foreach(string directoryPath in directoryPaths)
				{
					DocumentInfo doc = (DocumentInfo)_fileInfo[directoryPath];
					doc.Row["DMSFileInfoKey"] = fileInfoKey;
				}
				_guidToDirectory.Remove(uploadGuid);
				_guidToDirectory.Add(fileInfoKey, directoryPaths);
			}
			if( args.ResultObject.Success )
			{
				UpdateDocumentsList();
			}
		}

		/// <summary>
		/// Filter out selected status
		/// </summary>
		/// <param name="sender">DropdownButton object</param>
		/// <param name="e">Empty EventArgs</param>
		private void StatusList_OnSelectionChangeCommitted(object sender, EventArgs e)
		{
			// SelectedValue is the status type ID, 0 for "All". The grid is refetched and focus
			// goes back to the find box.
			_documentStatus		= (int) _statusFilter.SelectedValue;
			PopulateBrowser();
			_browser.FindControl.Focus();
		}

		/// <summary>
		/// Clicking the button face re-applies the current selection, which refetches the grid.
		/// </summary>
		private void StatusList_OnButtonClicked(object sender, EventArgs e)
		{
			StatusList_OnSelectionChangeCommitted(sender, e);
		}

		/// <summary>
		/// Raised by the helper watching an opened temp file. The user is asked to confirm, and on
		/// yes an upload request is built from the row's current document ID, file ID, file key and
		/// the local path.
		/// </summary>
		private void Event_FileDocument_FileModified(object sender, EventArgs e)
		{
			FileDocumentHelper helper = sender as FileDocumentHelper;
			if (!_fileInfo.ContainsKey(helper.Path))
			{
				return;
			}
			DataRow row = ((DocumentInfo)_fileInfo[helper.Path]).Row;
			string documentName = Convert.ToString( row.Table.DataSet.Tables[ SHORTCUT_NAME ].Rows[0][ DELETE_COLUMN_NAME ] );
			Guid fileGuid = (Guid)row["DMSFileInfoKey"];
			if (_fileInfo.ContainsKey(helper.Path) &&
				Confirm(string.Format("Would you like to update the file {0}?", documentName)))
			{
				DataSet documentInfo = row.Table.DataSet;
				FileUploadRequestInfo fileUploadRequestInfo = FileRequestInfo.CreateFileUploadRequestInfo( (int)row[EDIT_ID_COLUMN_NAME], (int)row["DMSFileInfoID"], (Guid)row["DMSFileInfoKey"], helper.Path );

				ArrayList fileRequestInfoList = new ArrayList();
				fileRequestInfoList.Add( fileUploadRequestInfo );

				StartDocumentUploadTask( documentInfo, Convert.ToString( documentInfo.Tables[ SHORTCUT_NAME ].Rows[0][ DELETE_COLUMN_NAME ] ), fileRequestInfoList );
			}
		}

		#endregion

		#region Toolbar buttons

		private void Add_Click(object sender, EventArgs e)
		{
			Add();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Used in attach mode: opens the detail task in Edit mode for the focused row with
		/// attachment requested.
		/// </summary>
		private void Add()
		{
			try
			{
				if ( _browser.Grid.BindingContext[_browser.Grid.DataSource].Position >= 0
					&& _browser.Grid.BindingContext[_browser.Grid.DataSource].Current != null )
				{
					Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    StartDocumentDetailTask( DocumentDetailEditMode.Edit, true );
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		
		/// <summary>
		/// Starts the detail task in Add mode; the result handler depends on _recordType.
		/// </summary>
		private void _uploadButton_Click(object sender, EventArgs e)
		{
			StartDocumentDetailTask( DocumentDetailEditMode.Add );
		}

		private void _printButton_Click(object sender, EventArgs e)
		{
			PrintDocument();
		}

		private void _saveAsButton_Click(object sender, EventArgs e)
		{
			SaveDocument();
		}

		private void _infoButton_Click(object sender, EventArgs e)
		{
			ShowInfo();
		}

		protected override void OnGridDoubleClicked(BrowserEventArgs e)
		{
			OpenDocument();
		}

		private void _openButton_Click(object sender, EventArgs e)
		{
			OpenDocument();
		}

		private void _scanButton_Click(object sender, EventArgs e)
		{
			StartDocumentScanTask();
		}

		private void _createMessageButton_Click(object sender, EventArgs e)
		{
			OpenCreateMessageTask();
		}

		/// <summary>
		/// Sorting is done by the server, so every sort change needs a new fetch.
		/// </summary>
		private void Grid_AfterSortChanged( object sender, EventArgs e )
		{
			PopulateBrowser();
		}

		#endregion

		/// <summary>
		/// Ties one opened temp file to its file-info row and temp folder, and later to the helper
		/// watching it. The upload handler rewrites Row["DMSFileInfoKey"] in place.
		/// </summary>
		private class DocumentInfo
		{
			private DataRow _row;
			private TempFolder _tempFolder;
			private FileDocumentHelper _documentHelper;

			public DocumentInfo( DataRow row, TempFolder tempFolder )
			{
				_row = row;
				_tempFolder = tempFolder;
			}

			public DataRow Row
			{
				get { return _row; }
				set { _row = value; }
			}

			public TempFolder TempFolder
			{
				get { return _tempFolder; }
			}

			public FileDocumentHelper DocumentHelper
			{
				get { return _documentHelper; }
				set { _documentHelper = value; }
			}
		}
	}
}
