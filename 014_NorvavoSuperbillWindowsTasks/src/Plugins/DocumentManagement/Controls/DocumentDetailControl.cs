/*
 * Edits one document record's name, notes, label, status, claim-inclusion flag and source file
 * inside a single "Detail" tab, with Save and Cancel buttons re-raised as events for the owner.
 * The owner sets EditMode first, because binding and the file-name handling both read it. It then
 * assigns the DataViews, whose setters bind row 0 to the controls of the embedded
 * DocumentDetailGeneral. Picking a file in Add mode copies its name without the extension into the
 * document row. SaveDocumentDetail commits the pending row edits.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
	public class DocumentDetailControl : TemplateFormControl
	{
		#region Class Fields

		private Norvavo.Superbill.Windows.UI.Controls.SaveButton _save;
		private Button _cancel;
		private PanelSwitchable _panels;
		private Panel _detailPanel;
		public DocumentDetailGeneral _detailControl;
		private MessagePanel _messagePanel;
		/// <summary>
		/// Read by BindDocument and UpdateDocumentName, so it must be set before Document and
		/// before any file is chosen.
		/// </summary>
		private DocumentDetailEditMode _mode;
		
		private SecurityPermissions _editPermissions;
		private DataView _documentDV;
		private DataView _documentInfoDV;
		private DataView _documentLabelTypesDV;
		private DataView _electronicDocumentTypesDV;
		private DataView _documentStatusTypesDV;
		private bool _attachToEncounter;

		#endregion

		#region Events

		public event EventHandler Save;
		public event EventHandler Cancel;
		
		#endregion

		#region Properties

		public string FilePath
		{
			get { return _detailControl.FileText.Text; }
		}

		public string DocumentName
		{
			get { return _detailControl.NameText.Text; }
		}

		public bool AttachToEncounter
		{
			get { return _attachToEncounter; }
			set { _attachToEncounter = value; }
		}

		/// <summary>
		/// Add hides the last-modified panel and the name label and shows "Add" on the button. Edit
		/// hides the editable name box and shows "Save". Any other value only stores the mode.
		/// </summary>
		public DocumentDetailEditMode EditMode
		{
			get { return _mode; }
			set 
			{ 
				_mode = value;

				if (_mode == DocumentDetailEditMode.Add)
				{
					_detailControl.LastModifiedPanel.Visible = false;
					_detailControl.NameLabel.Visible = false;
					_save.Text = "Add";
					Editing = false;
				}
				else if (_mode == DocumentDetailEditMode.Edit)
				{
					_detailControl.NameText.Visible = false;
					_save.Text = "Save";
					Editing = true;
				}
			}
		}

		public bool ClaimProcessingPanel
		{
			set
			{
				_detailControl.ClaimProcessingPanel.Visible = false;
			}
		}

		/// <summary>
		/// Every binding targets row 0 of the view, so an assigned view needs at least one row.
		/// </summary>
		public DataView Document
		{
			get { return _documentDV; }
			set 
			{
				_documentDV = value;
				if (_documentDV != null)
				{
					this.BindDocument();
					// Data must be initialized before modifying _detail controls
					if (_detailControl.claimProcessingPanelCheckBox.Checked)
					{
						_detailControl.ElectronicDocumentType.Enabled = true;
						_detailControl.claimProcessingPanelLabel4.Enabled = true;
					}
					else
					{
						_detailControl.ElectronicDocumentType.Enabled = false;
						_detailControl.claimProcessingPanelLabel4.Enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Setting this writes FileText, which raises TextChanged and so UpdateDocumentName. In Add
		/// mode with an existing file, that writes to Document's row 0, so Document must already be
		/// set.
		/// </summary>
		public DataView DocumentInfo
		{
			get { return _documentInfoDV; }
			set 
			{ 
				_documentInfoDV = value;
				if (_documentInfoDV != null)
				{
					this.BindDocumentInfo();
				}	
			}
		}

		public DataView DocumentLabelTypes
		{
			get { return _documentLabelTypesDV; }
			set 
			{ 
				_documentLabelTypesDV = value;
				if (_documentLabelTypesDV != null)
				{
					this.BindDocumentLabelTypes();
				}	
			}
		}
	
		public DataView ElectronicDocumentTypes
		{
			get { return _electronicDocumentTypesDV; }
			set 
			{ 
				_electronicDocumentTypesDV = value;
				if (_electronicDocumentTypesDV != null)
				{
					this.BindElectronicDocumentTypes();
				}
			}
		}

		public DataView DocumentStatusTypes
		{
			get { return _documentStatusTypesDV; }
			set 
			{ 
				_documentStatusTypesDV = value;
				if (_documentStatusTypesDV != null)
				{
					this.BindDocumentStatusTypes();
				}	
			}
		}

		public string ErrorMessage
		{
			get { return _messagePanel.Message; }
			set { _messagePanel.Message = value; }
		}

		public bool DisplayMessage
		{
			get { return _messagePanel.Visible; }
			set { _messagePanel.Visible = value; }
		}
		
		#endregion

		#region Constructors

		/// <summary>
		/// The detail panel is created before InitControls because InitControls docks the general
		/// control into it. The message panel starts hidden until DisplayMessage turns it on.
		/// </summary>
		public DocumentDetailControl(SecurityPermissions editPermissions)
		{
			_editPermissions = editPermissions;
			_panels = new PanelSwitchable();
			_panels.Dock = DockStyle.Fill;
			_panels.BorderStyle = BorderStyle.None;
			this.AddControl(_panels);
			
			_detailPanel = new Panel();
			_detailPanel.Dock = DockStyle.Fill;
			_panels.AddTab("Detail", _detailPanel);

			InitControls();
			
			_save = new Norvavo.Superbill.Windows.UI.Controls.SaveButton();
			_save.Text = "Save";
			_save.Click += new EventHandler(Event_Save);
			
			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.Click += new EventHandler(Event_Cancel);
			
			this.AddButton(_save);
			this.AddButton(_cancel);

			_messagePanel = new MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			this.AddControl(_messagePanel);
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Wires the file picker, the file path box and the claim check box to this control's
		/// handlers, so typed or picked paths both reach UpdateDocumentName.
		/// </summary>
		private void InitControls()
		{
			_detailControl = new DocumentDetailGeneral();
			_detailControl.Dock = DockStyle.Fill;
			_detailPanel.Controls.Add(_detailControl);
			
			_detailControl.FileButton.Click += new EventHandler(Event_FileButton_Click);
			_detailControl.FileButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
			_detailControl.FileText.TextChanged += new EventHandler(Event_FileText_TextChanged);
			_detailControl.claimProcessingPanelCheckBox.CheckedChanged += new EventHandler(Event_ClaimProcessingPanelCheckBox_CheckedChanged);
		}
		
		/// <summary>
		/// Only acts in Add mode and only when the path names an existing file. For example,
		/// "C:\scans\report.pdf" gives Name "report.pdf" and Extension ".pdf", and Substring(0, 10
		/// - 4) yields "report". A file with no extension keeps its whole name.
		/// </summary>
		private void UpdateDocumentName(string fileName)
		{
			if (DocumentDetailEditMode.Add == _mode && File.Exists(fileName))
			{
				FileInfo file = new FileInfo(fileName);
				if (file.Extension.Length > 0)
				{
					_detailControl.NameText.Text = file.Name.Substring(0, file.Name.Length - file.Extension.Length);
				}
				else
				{
					_detailControl.NameText.Text = file.Name;
				}
				
				// The name is written into the row as well as into the bound text box, so row 0
				// holds it directly. This throws if Document has not been set.
				_documentDV[0]["DocumentName"] = _detailControl.NameText.Text;
			}
		}
		
		#endregion

		#region Protected Methods

		/// <summary>
		/// Edit permission decides ReadOnly, which then locks the file box, file button and Save
		/// button before the base class applies its own handling.
		/// </summary>
		protected override void EnforceSecurity()
		{
			ReadOnly = !SystemSettingsController.HasPermission(_editPermissions);
			_detailControl.FileText.ReadOnly = ReadOnly;
			_detailControl.FileButton.Enabled = !ReadOnly;
			_save.Enabled = !ReadOnly;

			base.EnforceSecurity();
		}

		#endregion
		
		#region Bind
			
		/// <summary>
		/// Name, notes, combo selections, the claim flag and status are always bound. The date
		/// fields are bound only in Edit mode; in any other mode they show placeholder text.
		/// </summary>
		private void BindDocument()
		{
			AddBinding(_detailControl.NameLabel, "Text", _documentDV, "DocumentName");
			AddBinding(_detailControl.NameText, "Text", _documentDV, "DocumentName");
			AddBinding(_detailControl.NotesText, "Text", _documentDV, "Notes");
			AddBinding(_detailControl.DocumentLabelType, "SelectedValue", _documentDV, "DocumentLabelTypeID");
			AddBinding(_detailControl.ElectronicDocumentType, "SelectedValue", _documentDV, "ElectronicDocumentType");
			AddBinding(_detailControl.claimProcessingPanelCheckBox, "ObjectValue", _documentDV, "IncludeWithClaim");
			AddBinding(_detailControl.DocumentStatus, "SelectedValue", _documentDV, "DocumentStatusTypeID");
			
			if (_mode == DocumentDetailEditMode.Edit)
			{
				AddBinding(_detailControl.LastModified, "Text", _documentDV, "ModifiedDate");
				AddBinding(_detailControl.CreatedDate, "Text", _documentDV, "CreatedDate");
			}
			else
			{
				_detailControl.LastModified.Text = "New document";
				_detailControl.CreatedDate.Text = "New document";
			}
		}
		
		private void BindDocumentInfo()
		{
			// The path is copied once rather than bound, so later edits to FileText do not flow
			// back into the info row through a binding.
			_detailControl.FileText.Text = _documentInfoDV[0]["OriginalFilename"].ToString();
			AddBinding(_detailControl.Type, "Text", _documentInfoDV, "Type");
		}
		
		/// <summary>
		/// Each lookup binder sets the list, display column and value column, so the SelectedValue
		/// bindings from BindDocument resolve to these ID columns.
		/// </summary>
		private void BindDocumentLabelTypes()
		{
			if (_documentLabelTypesDV == null)
			{
				return;
			}
			
			_detailControl.DocumentLabelType.DataSource = _documentLabelTypesDV;
			_detailControl.DocumentLabelType.DisplayMember = "Name";
			_detailControl.DocumentLabelType.ValueMember = "DocumentLabelTypeID";
		}

		private void BindElectronicDocumentTypes()
		{
			if (_electronicDocumentTypesDV == null)
			{
				return;
			}
			_detailControl.ElectronicDocumentType.DataSource = _electronicDocumentTypesDV;
			// The electronic type list shows its "DisplayMember" column and stores its "CODE"
			// column, which BindDocument binds to ElectronicDocumentType.
			_detailControl.ElectronicDocumentType.DisplayMember = "DisplayMember";
			_detailControl.ElectronicDocumentType.ValueMember = "CODE";
		}
		
		private void BindDocumentStatusTypes()
		{
			if (_documentStatusTypesDV == null)
			{
				return;
			}
			
			_detailControl.DocumentStatus.DataSource = _documentStatusTypesDV;
			_detailControl.DocumentStatus.DisplayMember = "Name";
			_detailControl.DocumentStatus.ValueMember = "DocumentStatusTypeID";
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// EndEdit commits pending edits on row 0 of both views. Both views must be set and
		/// non-empty before this is called.
		/// </summary>
		public void SaveDocumentDetail()
		{
			_documentDV[0].EndEdit();
			_documentInfoDV[0].EndEdit();
		}
		
		#endregion
		
		#region Events

		/// <summary>
		/// Forwards the button's own sender to subscribers; nothing is raised when no handler is
		/// attached.
		/// </summary>
		private void Event_Save(object sender, EventArgs e)
		{
			if (Save != null)
			{
				Save(sender, e);
			}
		}

		private void Event_Cancel(object sender, EventArgs e)
		{
			if (Cancel != null)
			{
				Cancel(sender, e);
			}
		}

		/// <summary>
		/// Assigning FileName to FileText raises TextChanged, which carries the choice into
		/// UpdateDocumentName. Cancelling the dialog leaves the path unchanged.
		/// </summary>
		private void Event_FileButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			if (DialogResult.OK == openFileDialog.ShowDialog())
			{
				_detailControl.FileText.Text = openFileDialog.FileName;	
			}
		}

		private void Event_FileText_TextChanged(object sender, EventArgs e)
		{
			UpdateDocumentName(_detailControl.FileText.Text);
		}

		/// <summary>
		/// Keeps the electronic document type selector and its label enabled only while the claim
		/// box is checked, matching the state the Document setter sets after binding.
		/// </summary>
		private void Event_ClaimProcessingPanelCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_detailControl.claimProcessingPanelCheckBox.Checked)
			{
				_detailControl.ElectronicDocumentType.Enabled = true;
				_detailControl.claimProcessingPanelLabel4.Enabled = true;
			}
			else
			{
				_detailControl.ElectronicDocumentType.Enabled = false;
				_detailControl.claimProcessingPanelLabel4.Enabled = false;
			}
		}
		#endregion
	}
}
