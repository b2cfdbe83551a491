using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Leadtools.Codecs;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
	/// <summary>
	/// Task scan DocumentLabel detail.
	/// </summary>
	public class DocumentScanDetailControl : TemplateFormControl
	{
		#region Event handlers
		/// <summary>
		/// Occurs when user wants to save.
		/// </summary>
		public event EventHandler Save;
		/// <summary>
		/// Occurs when user wants to cancel.
		/// </summary>
		public event EventHandler Cancel;
        /// <summary>
        /// Occurs when user wants to print DocumentLabel.
        /// </summary>
        public event EventHandler Print;
        /// <summary>
        /// Occurs when user wants to move DocumentLabel.
        /// </summary>
        public event EventHandler Process;
		/// <summary>
		/// Occurs when user wants to create message.
		/// </summary>
		public event EventHandler CreateMessage;
		#endregion

		#region Controls
        private SaveButton _save;
        private Button _cancel;
        private Button _print;
        private Button _process;
        private Button _createMessage;
        private PanelSwitchable _panels;
        private Panel _detailPanel;
        private DocumentScanDetailGeneral _detailControl;
        private MessagePanel _messagePanel;
		private ZoomableImageBoxX _zoomableImage;
		private Leadtools.Codecs.RasterCodecs _codecs;
		#endregion

		#region Binding sources
		private DataView _documentDV;
		private CurrencyManager _documentInfoBM;
		private DataView _documentInfoDV;
		private DataView _documentLabelTypesDV;
		private DataView _documentStatusTypesDV;
		private DataView _pageStatusTypeDV;
		#endregion

		#region Security
		private SecurityPermissions _editPermissions;
		#endregion

		private readonly Int32 _practiceId;
		#region Dispose
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The image is detached from the box before it is disposed, so the box never holds
				// a disposed image while its own disposal runs in base.Dispose.
				if (disposing && _zoomableImage.Image != null)
				{
					IDisposable disposable = _zoomableImage.Image;
					_zoomableImage.Image = null;
					disposable.Dispose();
				}
			}
			finally
			{
				// Placed in finally so the base control and its children are always released, even
				// if disposing the image throws.
				base.Dispose(disposing);
			}
		}
		#endregion

		/// <summary>
		/// Gets the ZoomableImage.
		/// </summary>
		public ZoomableImageBoxX ZoomableImage
		{
			get { return _zoomableImage; }
			set { _zoomableImage = value; }
		}

		/// <summary>
		/// Gets the document name entered by the user.
		/// </summary>
		public string DocumentName
		{
			get { return _detailControl.NameText.Text; }
		}

		private Hashtable _pageImages = new Hashtable();
		public Hashtable PageImages
		{
			get { return _pageImages; }
			set { _pageImages = value; }
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public DataView Document
		{
			get { return _documentDV; }
			set
			{
				_documentDV = value;
				// Setting a view to null only clears the field; bindings made from an earlier view
				// are left in place.
				if (_documentDV != null)
				{
					BindDocument();
				}
			}
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public DataView DocumentInfo
		{
			get { return _documentInfoDV; }
			set
			{
				_documentInfoDV = value;
				if (_documentInfoDV != null)
				{
					BindDocumentInfo();
				}
			}
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public DataView DocumentLabelTypes
		{
			get { return _documentLabelTypesDV; }
			set
			{
				_documentLabelTypesDV = value;
				if (_documentLabelTypesDV != null)
				{
					BindDocumentLabelTypes();
				}
			}
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public DataView DocumentStatusTypes
		{
			get { return _documentStatusTypesDV; }
			set
			{
				_documentStatusTypesDV = value;
				if (_documentStatusTypesDV != null)
				{
					BindDocumentStatusTypes();
				}
			}
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public DataView PageStatusTypes
		{
			get { return _pageStatusTypeDV; }
			set
			{
				_pageStatusTypeDV = value;
				if (_pageStatusTypeDV != null)
				{
					BindPageStatusTypes();
				}
			}
		}

		/// <summary>
		/// Gets or sets the task plugin's instance data element.
		/// </summary>
		public string ErrorMessage
		{
			get { return _messagePanel.Message; }
			set { _messagePanel.Message = value; }
		}

		/// <summary>
		/// Gets or sets whether the task plugin would like to display an error message.
		/// </summary>
		public bool DisplayMessage
		{
			get { return _messagePanel.Visible; }
			set { _messagePanel.Visible = value; }
		}

		/// <summary>
		/// Gets the document's page count.
		/// </summary>
		public int Pages
		{
			get { return _zoomableImage.TotalImages; }
			set { _zoomableImage.TotalImages = value; }
		}

		/// <summary>
		/// Gets or sets the current page.
		/// </summary>
		public int CurrentPage
		{
			get { return _zoomableImage.Pager.CurrentPage; }
			set { _zoomableImage.Pager.CurrentPage = value; }
		}

		#region Construction
		/// <summary>
		/// Creates instance of DocumentLabel detail.
		/// </summary>
        public DocumentScanDetailControl(SecurityPermissions editPermissions, Int32 practiceId)
        {
            // save external params
            _editPermissions = editPermissions;
            _practiceId = practiceId;
            
            // docking panel
            _panels = new PanelSwitchable();
            _panels.Dock = DockStyle.Fill;
            _panels.BorderStyle = BorderStyle.None;
            AddControl(_panels);

            // template panel
            _detailPanel = new Panel();
            _detailPanel.Dock = DockStyle.Fill;
            _panels.AddTab("Detail", _detailPanel);

            // InitControls must run after the detail panel exists, because it adds the detail
            // control to that panel, and before the binding properties are set, because they bind
            // to its fields.
            InitControls();

            _save = new SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Event_Save);

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Event_Cancel);

            _print = new Button();
            _print.Text = "Print";
            _print.Click += new EventHandler(Event_Print);

            _process = new Button();
            _process.Text = "Process";
            _process.Click += new EventHandler(Event_Process);

            _createMessage = new Button();
            _createMessage.Text = "New Message...";
            _createMessage.Click += new EventHandler(Event_CreateMessage);
            _createMessage.BackColor = AppearanceManager.Colors["framework.button.highlight"];
            _createMessage.Width = 100;

            AddButton(_save);
            AddButton(_cancel);

            AddButton(new Separator());
            AddButton(_print);
            AddButton(_process);

            AddButton(new Separator());
            AddButton(_createMessage);

            // The message panel is added after the fill panel and docked at the top; it starts
            // hidden until DisplayMessage turns it on.
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            AddControl(_messagePanel);
        }
		#endregion



		#region Other methods
        public void EnablePrintDocument(bool enabled)
        {
            _print.Enabled = enabled;
        }

        public void EnableProcessDocument(bool enabled)
        {
            _process.Enabled = enabled;
        }

		/// <summary>
		/// Show progress indicator on image pager
		/// </summary>
		public void ShowDownloadProgressIndicator(String text)
		{
			// An empty text uses the pager's default indicator; a null text throws here, since
			// Length is read before any check.
			if (text.Length > 0)
			{
				this._zoomableImage.Pager.ShowProgressIndicator(text);
			}
			else
			{
				this._zoomableImage.Pager.ShowProgressIndicator();
			}
		}

		/// <summary>
		/// Hide progress indicator on image pager
		/// </summary>
		public void HideDownloadProgressIndicator()
		{
			this._zoomableImage.Pager.HideProgressIndicator();
		}

		/// <summary>
		/// Creates controls.
		/// </summary>
		private void InitControls()
		{
			//create DocumentLabel controls
			_detailControl = new DocumentScanDetailGeneral();
			_detailControl.Dock = DockStyle.Fill;
            // The name is edited through NameText; the read-only NameLabel stays bound to the same
            // column but is hidden.
            _detailControl.NameLabel.Visible = false;
			_detailPanel.Controls.Add(_detailControl);

			//zoomable image control
			_zoomableImage = new ZoomableImageBoxX();
			// Brought to the front before it is added to the image panel, so that call has no
			// visible effect on stacking here.
			_zoomableImage.BringToFront();
			_zoomableImage.Dock = DockStyle.Fill;
			_zoomableImage.ImageRequested += new ImageXEventHandler(ZoomableImage_ImageRequested);
			_detailControl.ImagePanel.Controls.Add(_zoomableImage);

			//create codecs instance
			_codecs = new RasterCodecs();
		}
        #endregion

	    #region Security
        /// <summary>
        /// EnforceSecurity
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Security decides read-only mode first, and Save follows it so a user without edit
            // permission cannot raise the Save event; the base call comes last so it sees the
            // updated ReadOnly value.
            this.ReadOnly = !SystemSettingsController.HasPermission(_editPermissions);
            _save.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }
		#endregion

		#region Update methods
		/// <summary>
		/// Shows the current page number and moves to its page record.
		/// </summary>
		protected void UpdatePageInfo(Int32 currentPageNumber)
		{
			this._detailControl.PageNumber.Text = currentPageNumber.ToString();

			// Only moves the page record when the number falls inside 1..Count, so a page with no
			// matching info row leaves the bound type, status and notes on the last valid page
			// while the label still shows the new number.
			if ((currentPageNumber > 0) && (currentPageNumber <= this._documentInfoBM.Count))
			{
				// Moving the currency manager switches the bound page type, status and notes
				// fields to this page's row; for example page 3 selects row 2.
				this._documentInfoBM.Position = currentPageNumber - 1;
			}
		}
		#endregion

		#region Bind methods
		private void BindDocument()
		{
			AddBinding(_detailControl.NameLabel, "Text", _documentDV, "DocumentName");
			AddBinding(_detailControl.NameText, "Text", _documentDV, "DocumentName");
			AddBinding(_detailControl.NotesText, "Text", _documentDV, "Notes");
			AddBinding(_detailControl.LastModified, "Text", _documentDV, "ModifiedDate");
			AddBinding(_detailControl.CreatedDate, "Text", _documentDV, "CreatedDate");
			// The label and status combos bind SelectedValue to the ID columns, so their lists
			// need ValueMember set to the same ID names, as done when the type views are assigned.
			AddBinding(_detailControl.DocumentLabelType, "SelectedValue", _documentDV, "DocumentLabelTypeID");
			AddBinding(_detailControl.DocumentStatus, "SelectedValue", _documentDV, "DocumentStatusTypeID");		
		}

		private void BindDocumentInfo()
		{
			AddBinding(_detailControl.Type, "Text", _documentInfoDV, "Type");
			AddBinding(_detailControl.PageStatusTypeComboBox, "SelectedValue", _documentInfoDV, "PageStatusTypeID");
			AddBinding(_detailControl.PageNotesTextBox, "Text", _documentInfoDV, "Notes");
			// The currency manager is taken from this control's BindingContext for the same
			// DataView used in the bindings above, so its Position drives exactly those three
			// bound fields.
			_documentInfoBM = (CurrencyManager)this.BindingContext[_documentInfoDV];
			if (_documentInfoBM.Count > 0)
			{
				// Make sure we are on the first document page
				_documentInfoBM.Position = 0;
			}
		}

		private void BindDocumentLabelTypes()
		{
			if (_documentLabelTypesDV == null) return;
			_detailControl.DocumentLabelType.ValueMember = "DocumentLabelTypeID";
			_detailControl.DocumentLabelType.DisplayMember = "Name";
			_detailControl.DocumentLabelType.DataSource = _documentLabelTypesDV;
		}

        public void SetSelectedIndexOnDocumentLabelType(int value)
        {
            _detailControl.DocumentLabelType.SelectedValue = value;
        }
        
        private void BindDocumentStatusTypes()
		{
			if (_documentStatusTypesDV == null) return;
			_detailControl.DocumentStatus.ValueMember = "DocumentStatusTypeID";
			_detailControl.DocumentStatus.DisplayMember = "Name";
			_detailControl.DocumentStatus.DataSource = _documentStatusTypesDV;
		}

		private void BindPageStatusTypes()
		{
			this.AddComboboxBinding(this._detailControl.PageStatusTypeComboBox, this._pageStatusTypeDV, "Name", "PageStatusTypeID");
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Ask the task plugin to provide an image.
		/// </summary>
		private void ZoomableImage_ImageRequested(Object sender, ImageXEventArgs e)
		{
			// The pager's page number is 1-based while the DataView is 0-based, so page 1 reads
			// row 0; a page number beyond the view's row count throws here, before the try block,
			// so the message handler and the page update below never run.
			DataRowView current = _documentInfoDV[e.Current - 1];
			// The previous page's image is detached and disposed before the next one loads, so only
			// one page image is held at a time; if the load then fails the box shows no image.
			if (_zoomableImage.Image != null)
			{
				IDisposable previousImage = _zoomableImage.Image;
				_zoomableImage.Image = null;
				previousImage.Dispose();
			}
			try
			{
				// Page images are looked up by the row's DMSFileInfoKey, so PageImages must
				// already hold an entry for every page row before the pager asks for it; a missing
				// key makes the lookup return null and the ToString call throws, which lands in
				// the catch below.
				ImageInformation imageInformation = ZoomableImageBoxX.LoadImage(this, _codecs, _pageImages[current["DMSFileInfoKey"]].ToString());
				if (imageInformation != null)
				{
					_zoomableImage.Image = imageInformation.Image;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException("Sorry, there was a problem retrieving the image.", ex);
			}
			finally
			{
				// Runs in finally so the page number label and the page record follow the pager
				// even when the image could not be loaded.
				UpdatePageInfo(e.Current);
			}
		}
		#endregion

		#region Other methods
		/// <summary>
		/// Saves the document scan detail.
		/// </summary>
		public void SaveDocumentScanDetail()
		{
			// EndEdit commits pending edits on the document row, the first page row and the
			// current page row.
			_documentDV[0].EndEdit();
			_documentInfoBM.EndCurrentEdit();
			_documentInfoDV[0].EndEdit();
		}
		#endregion

		#region Event raising
        private void Event_Save(object sender, EventArgs e)
        {
            if (this.Save != null) Save(sender, e);
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            if (this.Cancel != null) Cancel(sender, e);
        }

        private void Event_Print(object sender, EventArgs e)
        {
            if (this.Print != null) Print(sender, e);
        }

        private void Event_Process(object sender, EventArgs e)
        {
            // Process and CreateMessage pass this control as sender, while Save, Cancel and Print
            // pass the clicked button.
            if (this.Process != null) Process(this, e);
        }

        private void Event_CreateMessage(object sender, EventArgs e)
        {
            if (this.CreateMessage != null) CreateMessage(this, e);
        }

		#endregion

        #region Input control
        /// <summary>
        /// Specifies which input control should have the focus
        /// </summary>
        public enum InputControl
        {
            /// <summary>
            /// No control
            /// </summary>
            None,
        }

        /// <summary>
        /// Sets up initial input focus
        /// </summary>
        public void SetInputFocus(InputControl control)
        {
            switch (control)
            {
                // None still focuses the label type combo, since it is the only option this enum
                // offers.
                case InputControl.None:
                    _detailControl.DocumentLabelType.Focus();
                    break;
            }
        }
        #endregion
	}
}
