namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
	public class ReportViewerControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl, System.IDisposable
	{
		private System.ComponentModel.IContainer components;
        bool _defaultFindState;
        private const string PARAMETERS_ID = "parameters";
        private bool _printVisible = true;
        private bool _excelVisible = true;
        private bool _pdfVisible = true;
        private bool _csvVisible = true;
		
	
		ReportViewerParameters _parametersControl;
		ReportFindControl _findControl;
		System.Windows.Forms.Button _findButton = new System.Windows.Forms.Button();
		System.Windows.Forms.Button _printButton = new System.Windows.Forms.Button();
        System.Windows.Forms.Button _excelButton = new System.Windows.Forms.Button();
        System.Windows.Forms.Button _pdfButton = new System.Windows.Forms.Button();
        System.Windows.Forms.Button _csvButton = new System.Windows.Forms.Button();
		System.Windows.Forms.WebBrowser _htmlControl;
		Norvavo.Superbill.Windows.UI.Controls.MessagePanel _messagePanel;
		
		
		public ReportViewerControl(System.Xml.XmlDocument xmlParameters)
		{
            ParseXmlParameters(xmlParameters);
            InitControls();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ReportViewerControl
            // 
            this.Name = "ReportViewerControl";
            this.ResumeLayout(false);

		}

        public void Dispose()
        {
            _htmlControl.Dispose();
            base.Dispose();
        }

		public ReportViewerParameters ReportParametersContainerControl
		{
            get { return _parametersControl; }
            set
            {
                if (_parametersControl != null)
                {
                    this.MainPanel.Controls.Remove(_parametersControl);
                }
                _parametersControl = value;
                this.MainPanel.Controls.Add(_parametersControl);
                _parametersControl.Dock = System.Windows.Forms.DockStyle.Top;
            }
        }

		public string ErrorMessage
		{
            get { return _messagePanel.Message; }
            set
            {
                _messagePanel.Message = value;
                _messagePanel.SendToBack();
                _messagePanel.Visible = true;
            }
        }

        public void ClearError()
        {
            _messagePanel.Visible = false;
        }

        public void ToggleButtons(bool enabled)
        {
            _printButton.Enabled = enabled;
            _excelButton.Enabled = enabled;
            _csvButton.Enabled = enabled;
            _pdfButton.Enabled = enabled;
            _findControl.ToggleButtons(enabled);
        }

        #region Events

        public event System.EventHandler PrintButtonClicked;
        public event ReportExportEventHandler ExportButtonClicked;
        public event System.Windows.Forms.WebBrowserNavigatingEventHandler LinkClicked;
        public event System.Windows.Forms.WebBrowserNavigatedEventHandler NavigateComplete;

        #endregion

        #region Load Methods

        private void ParseXmlParameters(System.Xml.XmlDocument xmlParameters)
        {
            if (xmlParameters == null)
                return;

            if (xmlParameters[PARAMETERS_ID].HasAttribute("print"))
            {
                _printVisible = bool.Parse(xmlParameters[PARAMETERS_ID].GetAttribute("print"));
            }
            if (xmlParameters[PARAMETERS_ID].HasAttribute("excel"))
            {
                _excelVisible = bool.Parse(xmlParameters[PARAMETERS_ID].GetAttribute("excel"));
            }
            if (xmlParameters[PARAMETERS_ID].HasAttribute("pdf"))
            {
                _pdfVisible = bool.Parse(xmlParameters[PARAMETERS_ID].GetAttribute("pdf"));
            }
            if (xmlParameters[PARAMETERS_ID].HasAttribute("csv"))
            {
                _csvVisible = bool.Parse(xmlParameters[PARAMETERS_ID].GetAttribute("csv"));
            }
        }

        private void InitControls()
        {
            _htmlControl = new System.Windows.Forms.WebBrowser();
            _htmlControl.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(Event_BeforeNavigate);
            _htmlControl.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(Event_NavigateComplete);
            _htmlControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _htmlControl.PreviewKeyDown += _htmlControl_PreviewKeyDown;
            this.MainPanel.Controls.Add(_htmlControl);

            _messagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MainPanel.Controls.Add(_messagePanel);

            _findControl = new ReportFindControl();
            _findControl.Dock = System.Windows.Forms.DockStyle.Top;
            _findControl.CloseButtonClicked += new System.EventHandler(Event_FindClicked);
            _findControl.FindComplete += new ReportFindCompleteEventHandler(Event_FindComplete);
            this.MainPanel.Controls.Add(_findControl);

            AddButtons();
            ToggleFind(_defaultFindState);
        }

        void _htmlControl_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Forward the event
            OnPreviewKeyDown(e);
        }

        private void AddButtons()
        {
            bool exportAdded = false;
            if (_printVisible)
            {
                _printButton.Text = "Print...";
                _printButton.Click += new System.EventHandler(Event_PrintButtonClick);
                AddButton(_printButton);
                exportAdded = true;
            }
            if (_excelVisible)
            {
                _excelButton.Text = "Excel...";
                _excelButton.Click += new System.EventHandler(Event_ExcelButtonClick);
                AddButton(_excelButton);
                exportAdded = true;
            }
            if (_pdfVisible)
            {
                _pdfButton.Text = "PDF...";
                _pdfButton.Click += new System.EventHandler(Event_PDFButtonClick);
                AddButton(_pdfButton);
                exportAdded = true;
            }
            if (_csvVisible)
			{
				_csvButton.Text = "CSV...";
				_csvButton.Click += new System.EventHandler(Event_CSVButtonClick);
				AddButton(_csvButton);
                exportAdded = true;
            }
            if (exportAdded)
            {
                // add a separator after the export buttons
                AddButton(new Norvavo.Windows.UI.Controls.Tasks.Separator());
            }
            _findButton = new System.Windows.Forms.Button();
            _findButton.Text = "Find";
            _findButton.Click += new System.EventHandler(Event_FindClicked);
            AddButton(_findButton);
        }

        #endregion

        #region Private Methods

        private void ToggleFind(bool enabled)
        {
            _findControl.Visible = enabled;
            if (enabled)
            {
                _parametersControl.SendToBack();
                _messagePanel.SendToBack();
                _findButton.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                _findButton.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        public void UpdateReport(string fileName)
        {
            if (!_htmlControl.IsDisposed)
            {
                _htmlControl.Navigate(fileName);
            }
        }

        private void SetBodyText(string text)
        {
            if (!_htmlControl.IsDisposed && _htmlControl.Document != null)
            {
                System.Windows.Forms.HtmlElement body = _htmlControl.Document.Body;
                if (body != null)
                {
                    body.InnerHtml = text;
                }
            }
        }

        public void SetFullDocumentText(string text)
        {
            if (_htmlControl.IsDisposed)
            {
                return;
            }

            _htmlControl.DocumentText = text;
        }

        private void ScrollIntoView(string id)
        {
            if (!_htmlControl.IsDisposed && _htmlControl.Document != null)
            {
                System.Windows.Forms.HtmlElement element = _htmlControl.Document.GetElementById(id);
                if (element != null)
                {
                    element.ScrollIntoView(true);
                }
            }
        }

        #endregion

        #region Overriden Methods

        protected void Event_BeforeNavigate(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            OnLinkClicked(e);
        }

        protected virtual void OnLinkClicked(System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(this, e);
            }
        }

        protected virtual void OnNavigateComplete(System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            if (NavigateComplete != null)
            {
                NavigateComplete(this, e);
            }
        }

        private void Event_NavigateComplete(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            _findControl.HTML = _htmlControl.DocumentText;
            OnNavigateComplete(e);
        }

        protected void Event_FindClicked(object sender, System.EventArgs args)
        {
            ToggleFind(!_findControl.Visible);
        }

        private void Event_FindComplete(object sender, ReportFindCompleteEventArgs e)
        {
            SetBodyText(e.HTML);
            ScrollIntoView(_findControl.FindElementId);
        }

        private void Event_PDFButtonClick(object sender, System.EventArgs e)
        {
            OnExportButtonClicked(ReportExportType.PDF);
        }

        private void Event_ExcelButtonClick(object sender, System.EventArgs e)
        {
            OnExportButtonClicked(ReportExportType.Excel);
        }

        /// <summary>
        /// CSV Export
        /// </summary>
        private void Event_CSVButtonClick(object sender, System.EventArgs e)
        {
            OnExportButtonClicked(ReportExportType.CSV);
        }

        protected virtual void OnExportButtonClicked(ReportExportType exportType)
        {
            if (ExportButtonClicked != null)
            {
                ExportButtonClicked(this, new ReportExportEventArgs(exportType));
            }
        }

        private void Event_PrintButtonClick(object sender, System.EventArgs e)
        {
            OnPrintButtonClicked();
        }

        protected virtual void OnPrintButtonClicked()
        {
            if (PrintButtonClicked != null)
            {
                PrintButtonClicked(this, System.EventArgs.Empty);
            }
        }

        #endregion
	}
	
}
