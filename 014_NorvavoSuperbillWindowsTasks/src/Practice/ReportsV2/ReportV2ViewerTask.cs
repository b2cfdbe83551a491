using System;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Text.RegularExpressions;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Text;
using Norvavo.IO.OpenPackaging;
using System.ComponentModel;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// Task that displaysa new version of the report viewer that detects report name, server, path, and id
    /// from the old viewer and then adjusts to display the report one parameter at a time
    /// </summary>
    [TaskName("Report V2 Viewer")]
    [HelpTopicId("335")]
    public class ReportV2ViewerTask : ReportParametersBaseTask
    {
        #region "Constants"
        /// <summary>
        /// This is the width in pixels reserved after the rightmost parameter control.
        /// </summary>
        private const int PLACEHOLDER_WIDTH_AFTER_RIGHTMOST_CONTROL = 34;
        private const string CUSTOMIZE_TASK = "Report Customize Parameters";
        private const string SAVE_REPORT_TASK = "new-saved-report-task";
        private const string BLOCK_MESSAGE = "Please select report parameters before continuing";

        private const string SECURITY_ERROR_MESSAGE = "Sorry you don't have access to view this report";
        private const string CUSTOMIZE_TITLE_PREFIX = "Customize Report - ";
        private const string REPORT_SAVED = "Report is being saved to {0}";

        private const string REPORT_PREPARING_TO_PRINT = "Report is preparing to print";
        private const string REPORT_PRINTING_DETAIL = "Report is being sent to the printer<br>Page {0}";

        private const string REPORT_GENERATING = "Report is being generated";

        private const string REPORT_SAVE_IO_EXCEPTION = "An error occureed while saving the file.\r\n\r\nVerify that the file is not in use by another program and that you have sufficient security permissions to access the file.";

        // mht reference to ReportBusyAnimatio.mht
        private const string REPORT_BUSY_ANIMATION = "Practice.ReportsV2.Data.ReportBusyAnimation.mht";

        // mht reference to ReportDisplayMessage.mht
        private const string REPORT_DISPLAY_MESSAGE = "Practice.ReportsV2.Data.ReportDisplayMessage.mht";

        /// <summary>
        /// These two strings are joined directly into a regular expression in ModifyDisplayMessage,
        /// so any new value must contain no regex metacharacters, or it must be escaped.
        /// </summary>
        private const string REPORT_BUSY_BEGIN_TAG = "<BR>";
        private const string REPORT_BUSY_END_TAG = "<";

        //used to find the extrta parameters in Parameters nodes
        private const string PARAMETERS_ID = "parameters";

        //used to get the basic parameters from the Parameters node
        private const string BASIC_PARAMETER_PATH = "//parameters/basicParameters/basicParameter";
        private const string EXTENDED_PARAMETER_PATH = "//parameters/extendedParameters/extendedParameter";

        //toggles the exporttype to HTML
        private const string HTML_EXPORT = "HTML4.0";

        //helps check if we want to our internal html paging
        private const string HTML_DEVICE_INFO = @"<DeviceInfo><JavaScript>False</JavaScript></DeviceInfo>";
        private const string HTML_EXPORT_EXTENSION = ".html";

        //renmaed temp file with .mhtml instead of .html
        private const string MHTML_EXPORT_EXTENSION = ".mhtml";        

        private const string EXCEL_FILTER = "Microsoft Office Excel Files (*.xls)|*.xls|All files (*.*)|*.*";
        private const string PDF_FILTER = "Adobe PDF Files (*.pdf)|*.pdf|All files (*.*)|*.*";
        private const string CSV_FILTER = "CSV (Comma delimited) (*.csv)|*.csv|All files (*.*)|*.*";

        //delimiter used in creating the hyperlink
        private const string HYPERLINK_DELIMITER = "?";

        private const string PRACTICE_NAME = "Name";
        private const string PRACTICE_MEDICAL_OFFICE_MAX_DATE = "MedicalOfficeReportMaxDate";
        private const string PRACTICE_NAME_UNKNOWN = "Practice Name Not Found";
        private const string COMPANY_NAME = "CompanyName";

        #endregion

        #region "Vars"

        /// <summary>
        /// UI control in the middle which displays the report
        /// </summary>
        private ReportViewerControl _reportViewer;

        //where to put the report parameters
        private ReportViewerParameters _reportParameters;

        //used to save reports
        private System.ComponentModel.BackgroundWorker _reportViewerAsync;
        private System.ComponentModel.BackgroundWorker _reportingPrintingInitializeAsync;
        private System.ComponentModel.BackgroundWorker _reportingPrintingAsync;
        private System.ComponentModel.BackgroundWorker _reportingExportAsync;

        //helper class for splitting th html into paging pieces
        private HtmlPagingHelper _htmlHelper = null;

        //holds the temp file path for the currently loaded report
        private string _tempReportFile = "";

        //when the user clicks the customize button
        private bool _customizeOkToEnable = true;
        private Button _customize;

        //when the user clicks the save report button
        private bool _saveOkToEnable = true;
        private Button _saveReport;

        //used in the progress indicator when their is no report being displayed
        //use this string to display the message in ReportLoaded.mht
        private string _defaultMessage = "";

        //when the user clicks the refresh report button
        private Button _refresh;

        //used for single record report
        private Button _viewV3Report;

        //used for paging our own html files because the acrobat addon has some slowness
        private Norvavo.Windows.Forms.DataPager _pager = null;

        //used for the page control that loops through the report
        private bool _loadingNewReport = true;

        //used for removing the ugly default htmp scrollbar
        private bool _removeHtmlScrollbar = true;

        //used for paging the file in a smarter way based on how many rows are in the section
        private int _pageCharacterCount = 100000;

        //needed for getting the header and footer of the table for our own html paging system
        private int _headerExtractCharacterCount = 500000;
        /// <summary>
        /// This is the default text the page splitter breaks on. The XML attribute newPageDelimiter
        /// overrides it.
        /// </summary>
        private string _newPageDelimiter = @"</tr>";

        //holds reportname, path, server, id, title from sql
        private ReportParameterValues _reportParameterValues;

        //used to turn the buttons on and off
        private bool _okToEnableButtons = false;

        //used when printing is clicked
        private ReportingServicePrinting _printing = null;

        //used to refresh the report when a user changes a `parameter
        private bool _refreshOnParameterChange = true;

        //used to display an error once on the report viewing area
        private bool _validationErrorDisplayedOnce = false;

        //allows the report to have default values for parameters set from OnLoad
        private Hashtable _overrideParameters;

        //holds a guid for the request so that we can save the reports to a file with that guid so this temp file is unique across requests
        private string _uniqueID;

        //keep track of whether to split a report into pages using our own html logic
        private bool _pageHtml = false;

        //extra amount of characters the header section should have over the biggest one we can find
        private int _extraHeaderLength = 0;

        //used when determining what columns to compare when splitting the html into pages
        //since part of our algorithm compares the text between the columns, if some columns have exact same text
        //we need to know not to try compare those columns that don't vary
        private int _pageColumnCount = 0;

        //holds the list of temp files for the loaded report
        private List<string> _pages;

        //boolean variable to control the looping back and forth between pages, and the refreshing of the reports
        private bool _currentlyPaging = false;

        //holds the variables and adds to the ui generated parameters
        private Hashtable _customParameters = null;

        //holds the controls that the modal form gave to us
        private System.Windows.Forms.Control.ControlCollection _containerControls;
        #endregion

        #region "Struct"

        /// <summary>
        /// This is passed as the export worker's argument, so the file name and format arrive
        /// together on the worker thread.
        /// </summary>
        private struct ExportInfo
        {
            public string FileName;
            public string FileExportFormat;
        }
        #endregion
        #region "Enum"
        private enum ReportPrintState
        {
            DisplayingWaitMessage,
            DisplayingPrintOptions,
            DisplayingPagePrinting,
            DisplayingPrintEnd
        }

        private enum ReportRefreshState
        {
            DisplayingMessage,
            DisplayingReport,
            DisplayingReportFailed
        }
        #endregion

        #region "Delegate"
        /// <summary>
        /// This signature matches Save(string, string).
        /// </summary>
        private delegate void SaveDelegate(string fileName, string fileFormat);
        #endregion
        
        #region "Constructor"

        /// <summary>
        /// The report definition is resolved either from ReportId or ReportName alone, or from an
        /// explicit path, title and config id. Passing neither ReportId nor ReportName in the first
        /// form throws.
        /// </summary>
        public ReportV2ViewerTask(GeneralParameters parameters)
        {
            // PracticeID is mandatory. The unboxing cast throws if the key is missing or does not
            // hold an int.
            _practiceID = (int)parameters["PracticeID"];

            if (parameters.ContainsKey("ReportId"))
                _reportID = Convert.ToInt32(parameters["ReportId"]);

            if(parameters.ContainsKey("ReportName"))
                _reportName = parameters["ReportName"].ToString();

            _uniqueID = Guid.NewGuid().ToString();

            LoadPracticeDetails();

            if (parameters.ContainsKey("ReportOverrideParameters"))
            {
                _overrideParameters = (Hashtable)parameters["ReportOverrideParameters"];
                //deep copy overrides into current parameters
                _currentParameters = _overrideParameters.Clone() as Hashtable;
            }

            //set the reportname, path, reportconfigid, reportpartitionid 
            if (!parameters.ContainsKey("ReportPath") || !parameters.ContainsKey("ReportTitle") || !parameters.ContainsKey("ReportConfigID"))
            {
                if (!parameters.ContainsKey("ReportId") && !parameters.ContainsKey("ReportName"))
                    throw new ApplicationException("You need the ReportId or ReportName parameter if you don't supply the report path, server, or title.");

                int reportId = 0;
                string reportName = string.Empty;

                // A ReportId that is not numeric becomes 0, so the lookup falls back to
                // ReportName.
                if (parameters.ContainsKey("ReportId") && !int.TryParse(parameters["ReportId"].ToString(), out reportId))
                    reportId = 0;

                if (parameters.ContainsKey("ReportName"))
                    reportName = parameters["ReportName"].ToString();

                _reportParameterValues = ReportDataAccess.GetReportParameters(reportName, reportId, _practiceID);
            }
            else
            {
                // In this branch both ReportName and ReportId must be present. ReportId must parse
                // as an int, and ReportPartitionID is unboxed below even though it is not checked
                // above.
                _reportParameterValues = ReportDataAccess.GetReportParameters(parameters["ReportName"].ToString(), Convert.ToInt32(parameters["ReportId"].ToString()), _practiceID);

                // Only the XML from the data lookup is kept. Title, config, partition and path
                // come from the caller, and every other value is reset to empty or 0.
                _reportParameterValues = new ReportParameterValues(
                            _reportParameterValues.Xml,
                            (string)parameters["ReportTitle"],
                            (int)parameters["ReportConfigID"],
                            (int)parameters["ReportPartitionID"],
                            (string)parameters["ReportPath"],
                            string.Empty,
                            0,
                            string.Empty,
                            0);
            }

            SetTitle(_reportParameterValues.Name);
        }

        #endregion

        #region "Load/Unload"

        public override void OnLoadTask()
        {
            base.OnLoadTask();

            System.Xml.XmlDocument xmlDoc = _reportParameterValues.Xml;
            // A report whose parameter column is blank has no XML; it reads as one without attributes.
            if (xmlDoc == null)
                xmlDoc = new System.Xml.XmlDocument { InnerXml = "<parameters />" };

            // Convert.ToBoolean accepts "true" or "false" in any case. Any other text throws
            // FormatException, and the integer attributes below behave the same way with
            // Convert.ToInt32.
            if (xmlDoc[PARAMETERS_ID].HasAttribute("refreshOnParameterChange"))
                _refreshOnParameterChange = Convert.ToBoolean(xmlDoc[PARAMETERS_ID].GetAttribute("refreshOnParameterChange"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("paging"))
                _pageHtml = Convert.ToBoolean(xmlDoc[PARAMETERS_ID].GetAttribute("paging"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("htmlScrollbar"))
                _removeHtmlScrollbar = Convert.ToBoolean(xmlDoc[PARAMETERS_ID].GetAttribute("htmlScrollbar"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("extraHeaderLength"))
                _extraHeaderLength = Convert.ToInt32(xmlDoc[PARAMETERS_ID].GetAttribute("extraHeaderLength"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("pageColumnCount"))
                _pageColumnCount = Convert.ToInt32(xmlDoc[PARAMETERS_ID].GetAttribute("pageColumnCount"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("pageCharacterCount"))
                _pageCharacterCount = Convert.ToInt32(xmlDoc[PARAMETERS_ID].GetAttribute("pageCharacterCount"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("headerExtractCharacterCount"))
                _headerExtractCharacterCount = Convert.ToInt32(xmlDoc[PARAMETERS_ID].GetAttribute("headerExtractCharacterCount"));

            if (xmlDoc[PARAMETERS_ID].HasAttribute("newPageDelimiter"))
                _newPageDelimiter = xmlDoc[PARAMETERS_ID].GetAttribute("newPageDelimiter");

            
            // InitControls reads _pageHtml, _removeHtmlScrollbar and _extraHeaderLength, so it
            // must run after these attributes are read.
            InitControls();

            //validate security
            if (_reportParameterValues.Permission != "" && 
                !SystemSettingsController.HasPermission(_reportParameterValues.Permission))
            {
                // This happens after InitControls because DisplayMessage and ToggleButtons need
                // the viewer and buttons to exist.
                DisplayMessage(SECURITY_ERROR_MESSAGE);
                _okToEnableButtons = false;
                ToggleButtons();
                return;
            }

            //we need check if we have the override parameter in the required parameter list
            bool requiredParametersIsOK = true;
            if (xmlDoc[PARAMETERS_ID].HasAttribute("requiredOverrideParameters") &&
                _overrideParameters != null)
            {
                string requiredParameters = xmlDoc[PARAMETERS_ID].GetAttribute("requiredOverrideParameters");

                // Names are split on commas without trimming, so "A, B" looks for a key " B".
                string[] requiredParametersList = requiredParameters.Split(char.Parse(","));

                foreach (string param in requiredParametersList)
                {
                    if (!_overrideParameters.ContainsKey(param))
                    {
                        requiredParametersIsOK = false;
                        break;
                    }
                }
            }

            // && binds tighter than ||. The message is shown either when the report has a
            // defaultMessage and there are no overrides, or whenever a required override is
            // missing. In the second case, GetAttribute returns an empty string if the attribute
            // is absent.
            if (xmlDoc[PARAMETERS_ID].HasAttribute("defaultMessage") &&
                (_overrideParameters == null || _overrideParameters.Count == 0) || !requiredParametersIsOK)
            {
                // The buttons stay enabled here so the user can pick parameters and refresh by
                // hand.
                _okToEnableButtons = true;
                _defaultMessage = xmlDoc[PARAMETERS_ID].GetAttribute("defaultMessage");
                DisplayMessage(_defaultMessage);
                return;
            }
            else
            {
                // The report renders on open only when neither the security check nor the message
                // branch returned.
                UpdateReport();
            }
        }

        protected override void OnUnload()
        {
            try
            {
                // This deletes the temp report and page files created under this request's id.
                ResourceLoader.ClearFiles(_uniqueID);

                // Handlers are unhooked so the controls and workers no longer reference this task
                // after unload.
                if (_reportParameters != null)
                {
                    _reportParameters.SettingsChangedEvent -= new EventHandler(Event_SettingsChangedEvent);
                }

                if (_customize != null)
                {
                    _customize.Click -= new EventHandler(Event_CustomizeClicked);
                    _customize.EnabledChanged -= new EventHandler(Event_Button_EnabledChanged);
                }

                if (_refresh != null)
                {
                    _refresh.Click -= new EventHandler(Event_RefreshClicked);
                    _refresh.EnabledChanged -= new EventHandler(Event_Button_EnabledChanged);
                }

                if (_viewV3Report != null)
                {
                    _viewV3Report.Click -= new EventHandler(Event_ViewV3ReportClicked);
                }

                if (_reportViewer != null)
                {
                    _reportViewer.PrintButtonClicked -= new EventHandler(Event_PrintButtonClicked);
                    _reportViewer.ExportButtonClicked -= new ReportExportEventHandler(Event_ExportButtonClicked);
                    _reportViewer.NavigateComplete -= new WebBrowserNavigatedEventHandler(Event_NavigateComplete);
                    _reportViewer.LinkClicked -= new WebBrowserNavigatingEventHandler(Event_LinkClicked);
                    _reportViewer.PreviewKeyDown -= new PreviewKeyDownEventHandler(ReportViewer_PreviewKeyDown);
                }

                if (_reportViewerAsync != null)
                {
                    _reportViewerAsync.DoWork -= new DoWorkEventHandler(Event_ReportViewerAsync_DoWork);
                    _reportViewerAsync.ProgressChanged -= new ProgressChangedEventHandler(Event_ReportViewerAsync_ProgressChanged);
                }

                if (_reportingPrintingInitializeAsync != null)
                {
                    _reportingPrintingInitializeAsync.DoWork -= new DoWorkEventHandler(Event_ReportingPrintingInitializeAsync_DoWork);
                    _reportingPrintingInitializeAsync.ProgressChanged -= new ProgressChangedEventHandler(Event_ReportingPrintingAsync_ProgressChanged);
                }

                if (_reportingPrintingAsync != null)
                {
                    _reportingPrintingAsync.DoWork -= new DoWorkEventHandler(Event_ReportingPrintingAsync_DoWork);
                    _reportingPrintingAsync.ProgressChanged -= new ProgressChangedEventHandler(Event_ReportingPrintingAsync_ProgressChanged);
                }

                if (_reportingExportAsync != null)
                {
                    _reportingExportAsync.DoWork -= new DoWorkEventHandler(Event_ReportingExportAsync_DoWork);
                    _reportingExportAsync.ProgressChanged -= new ProgressChangedEventHandler(Event_ReportingExportAsync_ProgressChanged);
                    _reportingExportAsync.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Event_ReportingExportAsync_RunWorkerCompleted);
                }

                if (_reportViewer != null)
                {
                    _reportViewer.Dispose();
                }

            }
            finally
            {
                base.OnUnload();
            }
        }

        private void LoadPracticeDetails()
        {
            DataView practiceDetails = ReportDataAccess.GetPracticeDetails(_practiceID);

            // With no practice row, a placeholder name is used and MaxDate keeps its current
            // value.
            if (practiceDetails.Count > 0)
            {
                _companyName = Convert.ToString(practiceDetails[0][COMPANY_NAME]);
                _practiceName = Convert.ToString(practiceDetails[0][PRACTICE_NAME]);                

                if (practiceDetails[0][PRACTICE_MEDICAL_OFFICE_MAX_DATE] != DBNull.Value)
                    MaxDate = Convert.ToDateTime(practiceDetails[0][PRACTICE_MEDICAL_OFFICE_MAX_DATE]);
            }
            else
            {
                _practiceName = PRACTICE_NAME_UNKNOWN;
            }
        }
        #endregion

        #region "Summary"
        /// <summary>
        /// Setups the UI controls, and draws the reports and such
        /// </summary>
        private void InitControls()
        {
            // _control is the view the base task hosts, and it is the same object as
            // _reportViewer.
            _control = _reportViewer = new ReportViewerControl(_reportParameterValues.Xml);
            _reportViewer.Dock = DockStyle.Fill;

            //create html helper that splits the html up into pages
            _htmlHelper = new HtmlPagingHelper(_uniqueID, _removeHtmlScrollbar, _extraHeaderLength);

            //create our custom parameter class
            _customParameters = new Hashtable();

            //add parameters
            _reportParameters = new ReportViewerParameters();
            _reportParameters.SettingsChangedEvent += new EventHandler(Event_SettingsChangedEvent);
            _reportViewer.ReportParametersContainerControl = _reportParameters;

            _reportViewerAsync = new BackgroundWorker();
            _reportViewerAsync.WorkerReportsProgress = true;

            _reportingPrintingInitializeAsync = new BackgroundWorker();
            _reportingPrintingInitializeAsync.WorkerReportsProgress = true;

            _reportingPrintingAsync = new BackgroundWorker();
            _reportingPrintingAsync.WorkerReportsProgress = true;

            _reportingExportAsync = new BackgroundWorker();
            _reportingExportAsync.WorkerReportsProgress = true;

            // SetupParameters adds its controls to this container, so the container must be
            // assigned first.
            _parametersContainer = _reportParameters.ParametersContainer;
            SetupParameters();

            //set up the customize button
            _customize = new Button();
            _customize.FlatStyle = FlatStyle.Flat;
            _customize.Text = "Customize...";
            _customize.Click += new EventHandler(Event_CustomizeClicked);
            _customize.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _reportParameters.AddParameter(_customize);

            //check to see if the parameters have extended parameters
            //if they don't disable the customize parameters button
            if (_reportParameterValues.Xml == null ||
                _reportParameterValues.Xml.SelectNodes(EXTENDED_PARAMETER_PATH).Count == 0)
            {
                //disable it
                _customizeOkToEnable = false;

                //check if there is a parameter that does the version 1 select
                //on right click context menu for the report
                System.Xml.XmlNode patientNode = _reportParameterValues.Xml == null ? null : _reportParameterValues.Xml.SelectSingleNode(
                        string.Format("{0}[@type=\"Patient\"]", BASIC_PARAMETER_PATH));

                if (patientNode != null)
                {
                    //tie into the version of the code that sets things up if we load the patient from the right click menu
                    Patient_OnSelect += new EventHandler(ReportV2ViewerTask_Patient_OnSelect);
                }
            }

            //save button
            _saveReport = new Button();
            _saveReport.FlatStyle = FlatStyle.Flat;
            _saveReport.Text = "Save Report...";
            _saveReport.BackColor = Norvavo.Windows.UI.Controllers.AppearanceManager.Colors["framework.button.highlight"];
            _saveReport.Click += new EventHandler(Event_SaveReportClicked);
            _reportParameters.AddParameter(_saveReport);

            //if this is an ad hoc report, disable save from the start
            if (_reportID <= 0)
            {
                _saveOkToEnable = false;
                _saveReport.Enabled = _saveOkToEnable;
                _saveReport.BackColor = Norvavo.Windows.UI.Controllers.AppearanceManager.Colors["framework.task.backcolor"];
            }

            //add the V3 report button (if the report has a matching V3 report
            if (_reportParameterValues.V3ReportId > 0)
            {
                _viewV3Report = new Button();
                _viewV3Report.FlatStyle = FlatStyle.Flat;
                _viewV3Report.BackColor = Color.FromArgb(129, 209, 129);

                // A/R aging reports get a fixed label. All other reports show their own name on
                // the button.
                if (_reportParameterValues.Name.ToLower().Contains("a/r aging"))
                    _viewV3Report.Text = string.Format("Try our new A/R Report", _reportParameterValues.Name);
                else
                    _viewV3Report.Text = string.Format("Try our new {0} report ->", _reportParameterValues.Name);

                _viewV3Report.Click += new EventHandler(Event_ViewV3ReportClicked);
                _reportParameters.AddParameter(_viewV3Report);
            }

            //added custom html paging to avoid the acrobat single page addon
            if (_pageHtml)
            {
                _pager = new Norvavo.Windows.Forms.DataPager();
                _pager.EnabledChangedEventHandler = new EventHandler(Event_Button_EnabledChanged);
                _pager.CurrentPage = 0;
                _pager.Name = "_pager";
                _pager.CompactMode = true;
                _pager.TotalPages = 0;
                _pager.Anchor = (((AnchorStyles.Right)));
                _pager.EnabledWithEnabledChanged = true;
                _pager.CurrentChanged += new EventHandler(Event_Pager_CurrentChanged);
                _reportParameters.AddParameter(_pager);
            }

            //setup the refresh button
            _refresh = new Button();
            _refresh.FlatStyle = FlatStyle.Flat;
            _refresh.Text = "Refresh";
            _refresh.Anchor = AnchorStyles.Right;
            _refresh.Click += new EventHandler(Event_RefreshClicked);
            _refresh.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _reportParameters.AddParameter(_refresh);

            _reportParameters.DockToTop();

            //add override parameters that have been supplied via GeneralParameters
            UpdateDefaultParameters(_overrideParameters);

            //set all the date radio buttons together and set all the date pickers together
            UpdateDateRangeControlReferences();

            _reportViewer.PrintButtonClicked += new EventHandler(Event_PrintButtonClicked);
            _reportViewer.ExportButtonClicked += new ReportExportEventHandler(Event_ExportButtonClicked);
            _reportViewer.NavigateComplete += new WebBrowserNavigatedEventHandler(Event_NavigateComplete);
            _reportViewer.LinkClicked += new WebBrowserNavigatingEventHandler(Event_LinkClicked);
            _reportViewer.PreviewKeyDown += new PreviewKeyDownEventHandler(ReportViewer_PreviewKeyDown);

            _reportViewerAsync.DoWork += new DoWorkEventHandler(Event_ReportViewerAsync_DoWork);
            _reportViewerAsync.ProgressChanged += new ProgressChangedEventHandler(Event_ReportViewerAsync_ProgressChanged);

            _reportingPrintingInitializeAsync.DoWork += new DoWorkEventHandler(Event_ReportingPrintingInitializeAsync_DoWork);
            _reportingPrintingInitializeAsync.ProgressChanged += new ProgressChangedEventHandler(Event_ReportingPrintingAsync_ProgressChanged);

            _reportingPrintingAsync.DoWork += new DoWorkEventHandler(Event_ReportingPrintingAsync_DoWork);
            _reportingPrintingAsync.ProgressChanged += new ProgressChangedEventHandler(Event_ReportingPrintingAsync_ProgressChanged);

            _reportingExportAsync.DoWork += new DoWorkEventHandler(Event_ReportingExportAsync_DoWork);
            _reportingExportAsync.ProgressChanged += new ProgressChangedEventHandler(Event_ReportingExportAsync_ProgressChanged);
            _reportingExportAsync.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Event_ReportingExportAsync_RunWorkerCompleted);
        }


        //if the patient report is being served up by the old right click menu options this function will allow us to get the 
        //patient data .
        void ReportV2ViewerTask_Patient_OnSelect(object sender, EventArgs e)
        {
            // Only a non-null Hashtable payload replaces the custom parameters. Any other event
            // args are ignored.
            if (e is EventArgs<Hashtable> && ((EventArgs<Hashtable>)e).Data != null)
            {
                _customParameters = ((EventArgs<Hashtable>)e).Data;
            }
        }

        //setup the parameters based on xml nodes that are in a particular xml format
        protected void SetupParameters()
        {
            if (_reportParameterValues.Xml == null)
                return;

            SetupParameters(_reportParameterValues.Xml.SelectNodes(BASIC_PARAMETER_PATH));
        }

        //get the settings from both the ui settings and from my own private set of settings
        private Hashtable GetParameters(bool showFooters, string exportType)
        {
            Hashtable parameters = base.GetParameters(showFooters, exportType);

            //add in the custom parameters
            if (_customParameters != null)
            {
                foreach (string key in _customParameters.Keys)
                {
                    // Values from the UI controls win over custom values with the same key. Custom
                    // values are sent as strings, and null becomes an empty string.
                    if (!parameters.ContainsKey(key))
                    {
                        parameters.Add(key, Convert.ToString(_customParameters[key]));
                    }
                }
            }

            return parameters;
        }

        //we are jammming the row click parameters into the parameter objects to see if it would set the defaults
        protected void UpdateDefaultParameters(Hashtable overrideParameters)
        {
            // With no overrides, the controls keep their own defaults and no custom parameters are
            // added.
            if (overrideParameters == null)
                return;

            bool replaceDefaultDateRange = false;
            bool replaceDefaultDate = false;

            //go thru the parameters and identify daterange controls
            foreach (Control control in _parametersContainer.Controls)
            {
                //set the default values for date ranges
                if (control is ReportCustomDateRangeSetting)
                {
                    ReportCustomDateRangeSetting dateRangeControl = control as ReportCustomDateRangeSetting;

                    //go thru the possible override values
                    foreach (string key in overrideParameters.Keys)
                    {
                        //if they used the from and to dates, set it to custom
                        if (key == dateRangeControl.FromDateControlName || key == dateRangeControl.ToDateControlName)
                        {
                            dateRangeControl.DefaultValue = ReportCustomDateRangeSetting.ReportDateRangeType.Custom.ToString();
                        }

                        //if they used the daterange setting use the values provided, set it to the override
                        if (key == "CustomDateRange")
                        {
                            dateRangeControl.DefaultValue = Convert.ToString(overrideParameters[key]);

                            replaceDefaultDateRange = true;
                        }
                    }
                }

                //set the default values for dayes
                if (control is ReportCustomDateSetting)
                {
                    ReportCustomDateSetting dateControl = control as ReportCustomDateSetting;

                    //go thru the possible override values
                    foreach (string key in overrideParameters.Keys)
                    {
                        //if they used the to date, set it to custom
                        if (key == dateControl.ToDateControlName)
                        {
                            dateControl.DefaultValue = ReportCustomDateSetting.ReportDateType.Custom.ToString();
                        }

                        //if they used the daterange setting use the values provided, set it to the override
                        if (key.Equals("CustomDate"))
                        {
                            dateControl.DefaultValue = Convert.ToString(overrideParameters[key]);

                            replaceDefaultDate = true;
                        }
                    }
                }
            }

            //remove the default parameter range values if the user passed in one of the daterange values
            if (replaceDefaultDateRange && _currentParameters.ContainsKey("CustomDateRange"))
            {
                _currentParameters.Remove("CustomDateRange");
            }

            //remove the default parameter range values if the user passed in one of the daterange values
            if (replaceDefaultDate && _currentParameters.ContainsKey("CustomDate"))
            {
                _currentParameters.Remove("CustomDate");
            }

            //let the parameters go thru the rest and be used during save and regular report viewing
            foreach (string key in _currentParameters.Keys)
            {
                if (!ParameterExists(_parametersContainer, key))
                {
                    _customParameters.Add(key, overrideParameters[key]);
                }
            }
        }

        /// <summary>
        /// This is true if any control in the container carries the parameter name. The scan always
        /// walks every control.
        /// </summary>
        private bool ParameterExists(ReportParameterContainer controls, string parameterName)
        {
            BaseReportSettingsParameterCtrl ctrl;
            bool exists = false;

            foreach (Control control in controls.Controls)
            {
                if (control is BaseReportSettingsParameterCtrl)
                {
                    ctrl = control as BaseReportSettingsParameterCtrl;

                    if (ctrl.ParameterName == parameterName)
                        exists = true;
                }
            }

            return exists;
        }
        #endregion

        #region "Events - Buttons"
        /// <summary>
        /// If the user clicks a button in the report document map area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ExportButtonClicked(object sender, ReportExportEventArgs e)
        {
            Export(e.ExportType);
        }

        /// <summary>
        /// if the user clicks theh print button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PrintButtonClicked(object sender, EventArgs e)
        {
            PrintReportInitialize();
        }

        private void Event_PageRendered(object sender, ReportPageRenderEventArgs e)
        {
            DisplayBusyAnimation(string.Format(REPORT_PRINTING_DETAIL, e.CurrentPage));
        }

        /// <summary>
        /// If the user navigates using the hypertext button on a report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_NavigateComplete(object sender, WebBrowserNavigatedEventArgs e)
        {
            //wait until document is loaded before enabling buttons
            ToggleButtons();
        }

        private void Event_CustomizeClicked(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = CUSTOMIZE_TASK;
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = new TaskResultHandler(Event_CustomizeResult);
            request.Parameters = new ReportCustomizeParameters(CUSTOMIZE_TITLE_PREFIX + Title, _reportParameterValues.Xml, _customParameters);

            // The task is blocked only when the modal customize task actually started.
            // Event_CustomizeResult unblocks it.
            bool switched = OnSwitchTo(request);

            if (switched)
            {
                Blocked = true;
                BlockReason = BLOCK_MESSAGE;
                BlockTask = request.RunningTask;
            }
        }

        private void Event_SaveReportClicked(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = SAVE_REPORT_TASK;
            request.RequestMode = RequestMode.Modal;

            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("ReportId", _reportID);
            // The save task receives this same Hashtable instance, not a copy.
            parameters.Add("ReportParameters", _customParameters);

            Hashtable uiParameters = _parametersContainer.GetParameters();

            if (uiParameters.Contains(ReportCustomDateSetting.DateTypeName))
            {
                parameters.Add("TimeFrame", uiParameters[ReportCustomDateSetting.DateTypeName].ToString());
            }

            request.Parameters = parameters;

            OnSwitchTo(request);
        }

        private void Event_CustomizeResult(object sender, ResultEventArgs args)
        {
            //when the user clicks cancel, it goes out of the form and creates a task so destroy it
            if (sender is ReportCustomizeParametersTask)
            {
                ReportCustomizeParametersTask task = (ReportCustomizeParametersTask)sender;
                // The customize task's controls are kept so they can be reused on the next
                // customize.
                _containerControls = task.ContainerControls;
            }

            Blocked = false;
            HashtableResultObject result = (HashtableResultObject)args.ResultObject;

            if (result.Success)
            {
                // A successful customize replaces all custom parameters, including any that came
                // from overrides.
                _customParameters = result.Hashtable;

                UpdateReport();

                if (!_saveReport.Enabled)
                {
                    // A report opened by name only looks up its id here, so the settings can be
                    // saved against it.
                    if (_reportID <= 0 && !string.IsNullOrEmpty(_reportName))
                    {
                        ReportParameterValues reportParameterValues = ReportDataAccess.GetReportParameters(_reportName, 0, _practiceID);
                        _reportID = reportParameterValues.ReportId;
                    }

                    _saveOkToEnable = true;
                    _saveReport.BackColor = Norvavo.Windows.UI.Controllers.AppearanceManager.Colors["framework.button.highlight"];
                    _saveReport.Enabled = _saveOkToEnable;
                }
            }
        }

        /// <summary>
        /// user clicks refresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_RefreshClicked(object sender, EventArgs e)
        {
            //update to reflect all the new parameters
            UpdateReport();
        }

        /// <summary>
        /// User clicks on the button to see the V3 report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ViewV3ReportClicked(object sender, EventArgs e)
        {
            LoadV3Report(_reportParameterValues.V3ReportId);
        }

        //reflect ui changes immediatley
        private void Event_SettingsChangedEvent(object sender, EventArgs e)
        {
            // With refreshOnParameterChange set to false in the XML, changes take effect only when
            // Refresh is clicked.
            if (_refreshOnParameterChange)
            {
                UpdateReport();
            }
        }

        //override the error message displayed to allow our own status messages to be used
        protected override void OnValidationError(string errorMessage)
        {
            // The viewer shows the message itself. The flag stops the next UpdateReport from
            // clearing it straight away.
            _reportViewer.ErrorMessage = errorMessage;

            _validationErrorDisplayedOnce = true;

            base.OnValidationError(errorMessage);
        }
        #endregion

        #region "Report Link"
        private void Event_LinkClicked(object s, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString().IndexOf("http://") >= 0)
            {
                Uri destination = new Uri(e.Url.ToString());

                //custom url handling went to drilldown page
                if (destination.ToString().Contains("http://link/"))
                {
                    HandleLink(destination, e);
                }
                //Opti report v3 handling - when using link on the right click menu or doc explore
                else if (destination.ToString().StartsWith("http://k3reporting/") && destination.Segments.Length > 1)
                {
                    //the report id is the second parameter
                    int reportId = 0;

                    string reportIdString = destination.Segments[1].TrimEnd('/');
                    int.TryParse(reportIdString, out reportId);

                    LoadV3Report(reportId, destination);

                    // The browser navigation is cancelled because the report opens in a new window
                    // instead.
                    e.Cancel = true;
                }
            }
        }

        private void HandleLink(Uri url, WebBrowserNavigatingEventArgs e)
        {
            string escapedUrl = SecurityElement.Escape(url.ToString());
            string[] parts = escapedUrl.Replace("http://link/", "").Split(char.Parse(HYPERLINK_DELIMITER));

            if (parts.Length > 0)
            {
                // Navigation is cancelled before the target task is resolved, so the browser never
                // leaves the report even if the feature check then blocks the link.
                e.Cancel = true;
                int hyperLinkID = Convert.ToInt32(parts[0].Substring(0, parts[0].IndexOf("/")));

                parts[0] = parts[0].Substring(parts[0].IndexOf("/") + 1);

                // The stored hyperlink text is a composite format string. Its {0}, {1}, …
                // placeholders are filled from the XML-escaped URL parts in order.
                string newUrl = string.Format(ReportDataAccess.GetReportHyperlinkParameters(hyperLinkID), parts);

                //get the task and the parameters that we need to use to start the new task
                ParametersObject parameters;
                string taskName;
                string rquiredFeature = string.Empty;
                ReportHyperlinkController.LoadReportHyperlink(newUrl, out parameters, out taskName, out rquiredFeature);

                // Check Required Feature - default to allow
                bool isAllowed = true;
                // A required feature is checked only when the section is a PracticeController. In
                // any other section the link is always followed.
                if (rquiredFeature != null && rquiredFeature.Length > 0 && this.Section is PracticeController)
                {
                    switch (((PracticeController)this.Section).SoftwareFeatures.CheckFeature(rquiredFeature).Action)
                    {
                        case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                        case SoftwareFeatureAction.ActionType.ExcludedHidden:
                            isAllowed = false;
                            break;
                        default:
                            isAllowed = true;
                            break;
                    }
                }

                if (!isAllowed)
                {
                    return;
                }
                
                //launch the task
                TaskRequest request = new TaskRequest();
                request.TaskName = taskName;
                request.RequestMode = RequestMode.NewWindow;
                request.Parameters = parameters;
                base.OnSwitchTo(request);
            }
        }

        //close the task when escape is pressed in the report viewer
        private void ReportViewer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }
        #endregion

        #region "Events - ViewerAsync, ExportAsync

        private void Event_ReportingExportAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportInfo exportInfo = (ExportInfo)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;

            // Progress is reported before the save so the busy message and disabled buttons appear
            // while the file is written.
            worker.ReportProgress(0, exportInfo.FileExportFormat);

            if (!Save(exportInfo.FileName, exportInfo.FileExportFormat))
            {
                // On failure, EndToggle falls back to a blank message when no report has been
                // shown yet.
                _defaultMessage = "";
            }
        }

        private void Event_ReportingExportAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BeginToggle();
            DisplayBusyAnimation(string.Format(REPORT_SAVED, Convert.ToString(e.UserState)));
        }

        private void Event_ReportingExportAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This restores the current report, or the default message if none has been rendered.
            EndToggle();
        }
        #endregion

        #region "Save Report"

        //Methods used to call the worker thread and save and pass the file path
        //for non html rendering formats, can possibly use the overloaded function as well
        private void Export(ReportExportType exportType)
        {
            string formatFilter = "";
            string exportFormat = "";

            switch (exportType)
            {
                case ReportExportType.Excel:
                    formatFilter = EXCEL_FILTER;
                    break;
                case ReportExportType.PDF:
                    formatFilter = PDF_FILTER;
                    break;
                case ReportExportType.CSV:
                    formatFilter = CSV_FILTER;
                    break;
            }

            // The enum's description text is sent as the render format when it has one. Otherwise
            // the enum member name is sent.
            exportFormat = EnumDescription.GetDescription(exportType) == null ? exportType.ToString() : EnumDescription.GetDescription(exportType);

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = formatFilter;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                ExportInfo exportInfo;
                exportInfo.FileName = saveDialog.FileName;
                exportInfo.FileExportFormat = exportFormat;

                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is still busy, so a second export can only start after the first completes.
                _reportingExportAsync.RunWorkerAsync(exportInfo);
            }
        }

        /// <summary>
        /// Returns a copy of the parameters without the dummy friendly value fields
        /// </summary>
        /// <returns></returns>
        private Hashtable RemoveFriendlyValues(Hashtable parameters)
        {
            //delete any dummy friendly value fields
            Hashtable newParameters = new Hashtable();

            foreach (string key in parameters.Keys)
            {
                // Any key containing the marker anywhere is dropped, not only keys that start with
                // it.
                if (!key.Contains("FRIENDLY_VALUE_"))
                {
                    newParameters.Add(key, parameters[key]);
                }
            }

            return newParameters;
        }

        private bool Save(string fileName, string fileFormat, string deviceInfo, bool showFooter)
        {
            try
            {
                //delete any dummy friendly value fields for the server side SSRS engine
                Hashtable parameters = RemoveFriendlyValues(GetParameters(showFooter, fileFormat));

                //render the report
                IReportBroker reportBroker = BrokerFactory.GetReportBroker();
                ReportServiceResponse response = null;
                response = reportBroker.RenderReport(_reportParameterValues.ReportConfigID, _reportParameterValues.ReportPartitionID, _reportParameterValues.Path, parameters, fileFormat, deviceInfo);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }

                // An HTML render without footers is the on-screen view and goes to temp files.
                // Every other format, or any call with showFooter true, writes the raw bytes to
                // the chosen file.
                byte[] report = response.Data;

                //if we are rendering html and we are not saving for a report print or export to excel.
                if (!showFooter && fileFormat == HTML_EXPORT)
                {
                    //split the report
                    if (_pageHtml)
                    {
                        // Split writes the page files and returns their paths, and the first page
                        // is shown. The delimiter is passed by ref, so whatever value the helper
                        // leaves in it is used by the next render.
                        _pages = _htmlHelper.Split(report, _pageColumnCount, _pageCharacterCount,
                            _headerExtractCharacterCount, ref _newPageDelimiter);
                        _tempReportFile = _pages[0];
                    }
                    else
                    {
                        //set the temporary report so we can provide the report without a filename
                        string tempReportText = Encoding.ASCII.GetString(report);

                        _htmlHelper.ProcessHtml(ref tempReportText);

                        //save the file if it is unnamed - so that we get the right click menu through the parent of browser interface and so acrobat plugin loads
                        if (fileName.Length == 0)
                        {
                            // The temp name is keyed by _uniqueID, so
                            // ResourceLoader.ClearFiles(_uniqueID) in OnUnload can remove it.
                            fileName = _tempReportFile = ResourceLoader.GetTempFileName(_uniqueID, HTML_EXPORT_EXTENSION);
                        }

                        StreamWriter streamWriter = new StreamWriter(fileName, false);
                        streamWriter.Write(tempReportText);
                        streamWriter.Close();
                        tempReportText = String.Empty;
                    }

                    _loadingNewReport = true;
                }
                else
                {
                    // File.Create overwrites an existing file of the same name.
                    System.IO.FileStream fileWriter = System.IO.File.Create(fileName);
                    fileWriter.Write(report, 0, report.Length);
                    fileWriter.Close();
                }

                return true;
            }
            catch (System.IO.IOException)
            {
                // Form.ActiveForm is null when the application is not in front, so the dialog then
                // has no owner and the caption falls back to "Save".
                MessageBox.Show(
                    Form.ActiveForm,
                    REPORT_SAVE_IO_EXCEPTION,
                    Form.ActiveForm != null ? Form.ActiveForm.Text : "Save",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);

                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// Method to actually save the file using the Render Manager service
        /// Should be able to come up with a better overloaded version that saves the file based on a differrent delivery service
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        private bool Save(string fileName, string fileFormat)
        {
            // showFooter is true, so the rendered bytes are written unchanged to fileName.
            return Save(fileName, fileFormat, "", true);
        }

        private bool Save()
        {
            // An empty file name makes the HTML branch create a temp file for the on-screen view.
            return Save("", HTML_EXPORT, HTML_DEVICE_INFO, false);
        }
        #endregion

        #region "Print Report"
        private void Event_ReportingPrintingInitializeAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            PrintReportInitializeAsync((BackgroundWorker)sender);
        }

        private void Event_ReportingPrintingAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            PrintReportAsync((BackgroundWorker)sender);
        }

        private void Event_ReportingPrintingAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Both printing workers report a ReportPrintState as UserState, and any other type
            // would fail the cast.
            ReportPrintState reportPrintState = (ReportPrintState)e.UserState;

            switch (reportPrintState)
            {
                case ReportPrintState.DisplayingWaitMessage:

                    BeginToggle();
                    DisplayBusyAnimation(REPORT_PREPARING_TO_PRINT);

                    break;

                case ReportPrintState.DisplayingPrintOptions:

                    // This runs in ProgressChanged, on the thread that started the worker, so the
                    // print settings dialog can use the UI. Printing then continues on a second
                    // worker only if the user confirms.
                    if (_printing.ShowUserPrintReportSettings(Control))
                    {
                        //continue with printing
                        BeginToggle();
                        // _reportingPrintingAsync shares this ProgressChanged handler, and its
                        // DisplayingPrintEnd state re-enables the buttons.
                        _reportingPrintingAsync.RunWorkerAsync();
                    }
                    else
                    {
                        EndToggle();
                    }

                    break;

                case ReportPrintState.DisplayingPagePrinting:

                    // Per-page progress arrives through the PageRendered event instead of this
                    // state.
                    break;

                case ReportPrintState.DisplayingPrintEnd:

                    EndToggle();
                    break;
            }
        }


        private void PrintReportInitialize()
        {
            _reportingPrintingInitializeAsync.RunWorkerAsync();
        }

        /// <summary>
        /// Setup runs off the UI thread. The print options dialog is shown only after
        /// InitializeReport returns, through the DisplayingPrintOptions progress state.
        /// </summary>
        private void PrintReportInitializeAsync(BackgroundWorker worker)
        {
            worker.ReportProgress(0, ReportPrintState.DisplayingWaitMessage);

            //setup printing manager
            _printing = new ReportingServicePrinting(_reportParameterValues.ReportConfigID, _reportParameterValues.ReportPartitionID, _reportParameterValues.Path, GetParameters(true, EXPORT_TYPE_VIEW));
            _printing.PageRendered += new ReportPageRenderedEventHandler(Event_PageRendered);
            _printing.InitializeReport();

            worker.ReportProgress(0, ReportPrintState.DisplayingPrintOptions);
        }

        private void PrintReportAsync(BackgroundWorker worker)
        {
            _printing.Print();
            worker.ReportProgress(0, ReportPrintState.DisplayingPrintEnd);
        }
        #endregion

        #region "Report Refresh"

        private void Event_ReportViewerAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateReportInViewer((BackgroundWorker)sender);
        }

        private void Event_ReportViewerAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ReportRefreshState reportWindowState = (ReportRefreshState)e.UserState;

            switch (reportWindowState)
            {
                case ReportRefreshState.DisplayingMessage:

                    // Buttons are disabled while the render runs so no second refresh, print or
                    // export starts on the same workers.
                    _okToEnableButtons = false;

                    ToggleButtons();
                    DisplayBusyAnimation(REPORT_GENERATING);

                    break;

                case ReportRefreshState.DisplayingReport:

                    // The buttons are re-enabled by ToggleButtons in Event_NavigateComplete, once
                    // the browser has loaded the file.
                    _okToEnableButtons = true;

                    _reportViewer.UpdateReport(_tempReportFile);

                    //toggle the currently paging state
                    _currentlyPaging = false;

                    break;

                case ReportRefreshState.DisplayingReportFailed:

                    _okToEnableButtons = true;

                    // On a failed render, the error has already been reported by Save, and the
                    // viewer area is blanked.
                    DisplayMessage(""); 
                    
                    break;
            }
        }

        private void UpdateReport()
        {
            // A validation error raised just before this refresh is left on screen once instead of
            // being cleared. On the next refresh it is cleared as usual.
            if (_validationErrorDisplayedOnce)
                _validationErrorDisplayedOnce = false;
            else
                _reportViewer.ClearError();            

            // The render runs on a worker. UI changes happen only in
            // Event_ReportViewerAsync_ProgressChanged, on the thread that started it.
            _reportViewerAsync.RunWorkerAsync();
        }

        /// <summary>
        /// Loads the v3 version of the current report if we can find a V3 version
        /// <paramref name="v3ReportId"/>
        /// </summary>
        private void LoadV3Report(int v3ReportId, Uri url = null)
        {
            // An id of 0 or less, including an unparsed link id, opens nothing.
            if (v3ReportId > 0)
            {
                IReportBroker reportBroker = BrokerFactory.GetReportBroker();

                ReportParameterValues v3ReportValues;

                if (url == null)
                {
                    v3ReportValues = ReportDataAccess.GetReportParameters("", v3ReportId, _practiceID);
                }
                else
                {
                    // The link's path segments are forwarded so the lookup can take values from
                    // the drill-down URL.
                    v3ReportValues = ReportDataAccess.GetReportParameters("", v3ReportId, _practiceID, url.Segments);
                }

                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("ReportName", v3ReportValues.Name, true);
                parameters.Add("ReportId", v3ReportId);
                parameters.Add("ReportPath", v3ReportValues.Path);

                TaskRequest request = new TaskRequest();

                request.TaskName = v3ReportValues.TaskName;
                // The V3 report opens in a new window, and this viewer stays open.
                request.RequestMode = RequestMode.NewWindow;
                request.Parameters = parameters;

                OnSwitchTo(request);
            }
        }

        private void UpdateReportInViewer(BackgroundWorker worker)
        {
            if (!_currentlyPaging)
            {
                worker.ReportProgress(0, ReportRefreshState.DisplayingMessage);
            }

            // When paging, the page file was already chosen by the pager handler, so the server
            // render is skipped and only the existing temp file is shown.
            if (_currentlyPaging || Save())
            {
                // A generation 0 collection runs after each render attempt, whether it succeeded
                // or failed.
                GC.Collect(0);
                worker.ReportProgress(0, ReportRefreshState.DisplayingReport);
            }
            else
            {
                GC.Collect(0);
                worker.ReportProgress(0, ReportRefreshState.DisplayingReportFailed);
            }
        }

        //helpers for custom paging algorithm
        private string GetDates(Hashtable parameters)
        {
            string dateString = "";

            if (_fromDateKey != "")
            {
                // Convert.ToDateTime of a missing (null) value gives DateTime.MinValue rather than
                // throwing.
                dateString += _fromDateKey != "" ? Convert.ToDateTime(parameters[_fromDateKey]).ToShortDateString() : "";
                dateString += " - ";
            }

            if (_toDateKey != "")
            {
                dateString += _toDateKey != "" ? Convert.ToDateTime(parameters[_toDateKey]).ToShortDateString() : "";
            }

            return dateString;
        }

        /// <summary>
        /// Display the status message in the report viewer
        /// </summary>
        /// <param name="message"></param>
        private void DisplayMessage(string message)
        {
            ModifyDisplayMessage(message, REPORT_DISPLAY_MESSAGE);
        }

        /// <summary>
        /// Display the status message and busy animation 
        /// </summary>
        /// <param name="busyString"></param>
        private void DisplayBusyAnimation(string busyString)
        {
            ModifyDisplayMessage(busyString);
        }

        private void ModifyDisplayMessage(string busyString)
        {
            ModifyDisplayMessage(busyString, REPORT_BUSY_ANIMATION);
        }

        /// <summary>
        /// Every run of text between "&lt;BR&gt;" and the next "&lt;" in the resource is replaced
        /// with the message. The message is inserted as raw markup, so tags such as "&lt;br&gt;" in
        /// REPORT_PRINTING_DETAIL render as HTML. The pattern needs at least one character between
        /// the tags, so a "&lt;BR&gt;&lt;" pair is left untouched.
        /// </summary>
        private void ModifyDisplayMessage(string busyString, string resource)
        {
            //load empty mht
            byte[] fileData = ResourceLoader.LoadDataFromResource(resource);

            //convert byte date to utf8 text
            string reportViewerDoc = Encoding.UTF8.GetString(fileData);

            //replace placeholder message inside mht with actual message
            reportViewerDoc = new Regex(REPORT_BUSY_BEGIN_TAG + "[\\s\\S]+?" + REPORT_BUSY_END_TAG).Replace(reportViewerDoc, REPORT_BUSY_BEGIN_TAG + busyString + REPORT_BUSY_END_TAG);

            //set the text in the browser
            _reportViewer.SetFullDocumentText(reportViewerDoc);
        }

        /// <summary>
        /// Updates the controls state based on whether the buttons are ok to enable
        /// currently doesn;t change button text because we wont follow the button standard
        /// </summary>
        private void ToggleButtons()
        {
            // Customize and Save are enabled only when the report allows them and no operation is
            // running. Refresh depends on the operation state alone.
            _customize.Enabled = _customizeOkToEnable ? _okToEnableButtons : false;
            _saveReport.Enabled = _saveOkToEnable ? _okToEnableButtons : false;
            _refresh.Enabled = _okToEnableButtons;
            _reportViewer.ToggleButtons(_okToEnableButtons);

            UpdatePager(_okToEnableButtons);
        }

        /// <summary>
        /// Update the pager settings
        /// </summary>
        /// <param name="enable"></param>
        private void UpdatePager(bool enable)
        {
            // Nothing changes until a paged render has produced page files.
            if (_pageHtml && _pages != null)
            {
                if (_loadingNewReport)
                {
                    // The handler is unhooked while the pager is reset, so setting CurrentPage and
                    // TotalPages for a new report does not fire Event_Pager_CurrentChanged and
                    // start a paging refresh.
                    _pager.CurrentChanged -= new EventHandler(Event_Pager_CurrentChanged);
                    _pager.CurrentPage = 1;
                    _pager.TotalPages = _pages.Count;
                    _pager.CurrentChanged += new EventHandler(Event_Pager_CurrentChanged);

                    // The reset runs once per newly rendered report. Save sets the flag back to
                    // true after each HTML render.
                    _loadingNewReport = false;
                }

                _pager.EnabledWithEnabledChanged = enable && _pageHtml;
            }
        }

        /// <summary>
        /// Update the report when the pager is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Pager_CurrentChanged(object sender, EventArgs e)
        {
            // Changes are ignored while a page load is already in progress, or before any pages
            // exist.
            if (_pageHtml && !_currentlyPaging && _pages != null)
            {
                _currentlyPaging = true;

                // The pager's CurrentPage is 1-based and _pages is 0-based, so page 1 shows
                // _pages[0]. _currentlyPaging is set first so UpdateReportInViewer skips the busy
                // message and the re-render.
                _tempReportFile = _pages[_pager.CurrentPage - 1];
                UpdateReport();
            }
        }

        /// <summary>
        /// Toggle the buttons to off
        /// </summary>
        private void BeginToggle()
        {
            _okToEnableButtons = false;
            ToggleButtons();
        }

        /// <summary>
        /// Toggle the buttons to on 
        /// </summary>
        /// <example>
        /// EndToggle()
        /// </example>
        private void EndToggle()
        {
            EndToggle(true);
        }

        /// <summary>
        /// Toggle the buttons to on
        /// </summary>
        /// <param name="displayReport"></param>
        /// <example>
        /// EndToggle(False)
        /// </example>
        private void EndToggle(bool displayReport)
        {
            _okToEnableButtons = true;

            // Passing false always shows the default message, even when a report file exists.
            if (displayReport && _tempReportFile != "")
            {
                _reportViewer.UpdateReport(_tempReportFile);
            }
            else
            {
                DisplayMessage(_defaultMessage);
            }
        }
        #endregion
    }
}
