/*
 * Shows one clearinghouse response file in a detail panel and turns user actions into events for a
 * host to handle. Assigning Data binds the view and uses the first row's ResponseType and
 * PracticeID to pick a renderer: an XSLT transform for 835 files, move or CASS report builders, or
 * pattern-highlighted preformatted text. Anything still unrendered is classified by its first 20
 * characters as HTML, XML, tagged markup or plain text. Links in the rendered HTML use a task
 * scheme and are routed back out as ShowEncounter, ShowClaim, ShowPatient and address-update
 * events. Patterns must be set before Data, because rendering reads it during binding, and Save
 * and Print commit the pending edit before raising their events.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
#endregion using directives

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ClearinghouseReportDetailControl : BaseDetailControl
    {
        #region Constants
        private const string _ClearinghouseReportTable = "ClearinghouseResponse";
        #endregion Constants

		#region events
		/// <summary>
		/// Each button handler checks for subscribers and then raises its event with null
		/// EventArgs.
		/// </summary>
		public event EventHandler Cancel;
        public event EventHandler Print;
        public event EventHandler SaveEra;
        public event EventHandler Reviewed;
        public event EventHandler PostPayment;
        /// <summary>
        /// Each carries the integer parsed from a task link's query string.
        /// </summary>
        public event IntEventHandler ShowEncounter, ShowClaim, ShowPatient;
        /// <summary>
        /// Raised by an "Update Address" link and carries the patient id plus the address fields
        /// read from that link's query string.
        /// </summary>
        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<PatientAddressDetail>> UpdatePatientAddress;
        /// <summary>
        /// Raised by an "Update All" link and carries a DataSet whose only table is the move
        /// report's updated patient details.
        /// </summary>
        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<DataSet>> UpdateAllPatientAddresses;
        public event EventHandler SaveComments;
        #endregion events

		#region Private Attributes
		/// <summary>
		/// Maps a regex pattern to its replacement text. RenderTextFile applies every pair
		/// case-insensitively, one after another, to the HTML-encoded text, so patterns match
		/// "&amp;lt;" rather than "&lt;".
		/// </summary>
		private Dictionary<string, string> _patterns = new Dictionary<string, string>();
        /// <summary>
        /// Holds the raw file text, unless BindData replaced it with a generated move or CASS
        /// report or with the 835 fallback message.
        /// </summary>
        private string _fileContents = "";
        private bool _dirty = false;
        /// <summary>
        /// True when the HTML view, not the plain text box, shows the contents. Only BindData sets
        /// it.
        /// </summary>
        private bool _isHtml = false;
        #endregion

        #region Protected

        protected bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        #endregion

        #region Public
        private Button _save = null;
		private Button _cancel = null;
        private SaveButton _saveEra = null;
        private Button _print = null;
        private Button _reviewed = null;
        private DataView _data = null;
        /// <summary>
        /// Set by BindData. Save and Print call UpdateDataSet, which uses it, so Data must be
        /// assigned before they run.
        /// </summary>
        private CurrencyManager _bindingManager = null;
        /// <summary>
        /// Built only when a move report is bound. The "Update All" link later asks it for updated
        /// patient details.
        /// </summary>
        private PscMoveReport _moveReport = null;
        private PscCassReport _cassReport = null;

        /// <summary>
        /// Fills the control and holds the file name, received date, comments, and both the plain
        /// and HTML content views.
        /// </summary>
        internal ClearinghouseReportDetailGeneral _general = null;

        #endregion

        #region Properties
        public bool IsHtml
        {
            get { return _isHtml; }
        }

        /// <summary>
        /// The HTML view that renders transforms, HTML and XML and raises LinkClicked.
        /// </summary>
        public Norvavo.Windows.UI.Controls.Tasks.IHtmlControl HtmlFileContents
        {
            get { return _general.htmlFileContents; }
        }

        public Dictionary<string, string> Patterns
        {
            get { return _patterns; }
            set { _patterns = value; }
        }

        /// <summary>
        /// A non-null value is bound and rendered at once. Assigning null only clears the field and
        /// leaves the earlier bindings and content in place.
        /// </summary>
        public DataView Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                if (_data != null)
                    BindData(_data);
            }
        }

        public CurrencyManager BindingManager
        {
            get
            {
                // Looked up fresh from the BindingContext for the current view instead of reading
                // _bindingManager. The cast yields null if the context returns another manager
                // type.
                return this.BindingContext[_data] as CurrencyManager;
            }
        }

        public string FileContents
        {
            get
            {
                return _fileContents;
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// The general panel and every button are created before Init, because EnforceSecurity
        /// enables the review button and Init hooks the HTML view's link event.
        /// </summary>
        public ClearinghouseReportDetailControl()
        {
            _general = new ClearinghouseReportDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _save = new Button();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);

            _print = new Button();
            _print.Text = "Print";
            _print.Click += new EventHandler(Print_Click);

            _reviewed = new Button { Text = "Mark As Reviewed" };
            _reviewed.Click += new EventHandler(Reviewed_Click);

            _saveEra = new SaveButton { Text = "Save to File" };
            _saveEra.Click += new EventHandler(SaveERA_Click);

            AddButton(_save);
            AddButton(_print);
            AddButton(_cancel);
            AddButton(_reviewed);
            AddButton(_saveEra);

            Init();
        }
        #endregion Constructors

        #region Private
        private void Init()
        {
            EnforceSecurity();

            // Every link clicked in the rendered content goes through
            // HtmlFileContents_LinkClicked, which returns true for the task paths it recognises
            // and false otherwise.
            HtmlFileContents.LinkClicked += new Norvavo.Windows.UI.Controls.Tasks.LinkClickedHandler(HtmlFileContents_LinkClicked);
        }

        #endregion Private

        #region Protected

        bool HtmlFileContents_LinkClicked(string url)
        {
            Uri link = new Uri(url);
            // Non-task links and task links with an unrecognised path fall through and return
            // false.
            if (link.Scheme == "task")
            {
                if (link.LocalPath == "Encounter Detail")
                {
                    try
                    {
                        // The whole query must be a number once "?" is removed, so "?42" gives 42.
                        // "?id=42" throws FormatException, which is swallowed, and the link still
                        // counts as handled.
                        int encounterId = int.Parse(link.Query.Replace("?", ""));
                        if (ShowEncounter != null)
                            ShowEncounter(encounterId);
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "Claim Detail")
                {
                    try
                    {
                        // Follows the same bare-number query rule as encounter links, and passes
                        // the result to ShowClaim.
                        int encounterId = int.Parse(link.Query.Replace("?", ""));
                        if (ShowClaim != null)
                            ShowClaim(encounterId);
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "Patient Detail")
                {
                    try
                    {
                        // ParseQueryString accepts the leading "?", so "?id=7" yields a patient id
                        // of 7.
                        NameValueCollection query = System.Web.HttpUtility.ParseQueryString(link.Query);
                        int patientId = int.Parse(query["id"]);
                        if (ShowPatient != null)
                            ShowPatient(patientId);
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "CASS Desc")
                {
                    try
                    {
                        NameValueCollection query = System.Web.HttpUtility.ParseQueryString(link.Query);
                        string code = query["code"];
                        string description = PscCassReport.GetLongCassDescription(code);

                        // The dialog is titled with the active form's caption and falls back to a
                        // fixed caption only when no form is active.
                        MessageBox.Show(this, description, Form.ActiveForm != null ? Form.ActiveForm.Text : "CASS Error Description",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "Move Desc")
                {
                    try
                    {
                        NameValueCollection query = System.Web.HttpUtility.ParseQueryString(link.Query);
                        string code = query["code"];
                        string description = PscMoveReport.GetLongMoveDescription(code);

                        MessageBox.Show(this, description, Form.ActiveForm != null ? Form.ActiveForm.Text : "Move Description",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "Update Address")
                {
                    try
                    {
                        // Each address part comes from its own query key, and an absent key leaves
                        // that field null. Only the id is parsed, so only a bad id reaches the
                        // swallowed FormatException.
                        NameValueCollection query = System.Web.HttpUtility.ParseQueryString(link.Query);
                        int patientId = int.Parse(query["id"]);
                        Norvavo.Windows.Forms.AutoAddress newAddress = new Norvavo.Windows.Forms.AutoAddress
                        {
                            AddressLine1 = query["addr1"],
                            AddressLine2 = query["addr2"],
                            City = query["city"],
                            State = query["state"],
                            ZipCode = query["zip"]
                        };
                        PatientAddressDetail addrDetail = new PatientAddressDetail(patientId, newAddress);

                        if (UpdatePatientAddress != null)
                            UpdatePatientAddress(this, new Norvavo.Windows.Tasks.EventArgs<PatientAddressDetail>(addrDetail));
                    }
                    catch (FormatException) { } // ignore errors
                    return true;
                }
                else if (link.LocalPath == "Update All")
                {
                    // _moveReport exists only when BindData built a move report. The returned
                    // table is wrapped in a new DataSet because the event carries a DataSet.
                    DataTable dt = _moveReport.GetUpdatedPatientDetails();
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt);

                    if (UpdateAllPatientAddresses != null)
                        UpdateAllPatientAddresses(this, new Norvavo.Windows.Tasks.EventArgs<DataSet>(ds));

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overridden with an empty body, so no standard buttons are set up here. The constructor
        /// adds this control's own buttons instead.
        /// </summary>
        protected override void InitializeStandardButtons()
        {
        }
        #endregion Protected

        #region Methods

        #region Protected

        /// <summary>
        /// Without the ClearinghouseActionRecord permission the control becomes read-only and
        /// review is disabled. BindData later also disables review for rows already marked
        /// reviewed.
        /// </summary>
        protected override void EnforceSecurity()
        {
            var hasPermissions = SystemSettingsController.HasPermission(SecurityPermission.ClearinghouseActionRecord);
            ReadOnly = !hasPermissions;
            _reviewed.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        /// <summary>
        /// The rendering choice reads row 0 of the underlying table, not the view's current row.
        /// The bindings added here follow the CurrencyManager's position.
        /// </summary>
        private void BindData(DataView data)
        {
            DataTable t = data.Table;
            t.ColumnChanged += new DataColumnChangeEventHandler(General_DataColumnChanged);
            _bindingManager = (CurrencyManager)this.BindingContext[data];
            AddBinding(this._general.ReceivedDate, "Text", data, "FileReceiveDate");
            AddBinding(this._general.textComments, "Text", data, "Comments");
            // ResponseType stays 0 when the cell is missing or not a boxed int. In that case the
            // cast throws, the exception is swallowed, and Save to File stays visible.
            int responseType = 0;
            try
            {
                responseType = (int)t.Rows[0]["ResponseType"];
                // Save to File is kept only for 835 responses.
                if (responseType != (int)FileType.X12_835)
                    _saveEra.Visible = false;
            }
            catch { }
            // -1 marks an unreadable PracticeID. The 835 path below needs a non-negative id.
            int practiceId = -1;
            try
            {
                practiceId = (int)t.Rows[0]["PracticeID"];
            }
            catch { }
            // string.Concat turns null or DBNull into an empty string instead of throwing.
            string fileContents = string.Concat(t.Rows[0]["FileContents"]);
            bool renderSuccess = false;

            // An 835 response with a usable practice id goes through the XSLT. Every other
            // response is dated by FileReceiveDate and is either built into a move or CASS report
            // or rendered as text. If renderSuccess stays false, the classification below decides
            // how fileContents is shown.
            if ((responseType == (int)FileType.X12_835) && (practiceId >= 0))
            {
                renderSuccess = x12_835ConvertAndRender(fileContents);
                if (renderSuccess)
                {
                    _isHtml = true;
                    _general.plainFileContents.Visible = false;
                    _general.htmlFileContentsControl.Visible = true;
                }
                else
                {
                    // The raw text is replaced so the classification below finds "<html>" in
                    // "<html><body><p>Text " and renders this message instead of the unparsable
                    // file.
                    fileContents = "<html><body><p>Text of ERA not available, please refer to printable Remittance Advice report.</p></body></html>";
                }

                // 835 files show the row's Title as the file name, and other types show FileName.
                AddBinding(this._general.FileName, "Text", data, "Title");
            }
            else
            {
                // The cast requires FileReceiveDate to hold a DateTime for every non-835 row,
                // including ones that fall back to plain text.
                DateTime receiveDate = (DateTime)data.Table.Rows[0]["FileReceiveDate"];
                if (responseType == (int)FileType.MoveReport)
                {
                    string practiceName = GetPracticeName();
                    _moveReport = new PscMoveReport(fileContents, receiveDate, practiceName);
                    // Move and CASS reports replace fileContents with their generated text but
                    // leave renderSuccess false, so the classification below picks the view for
                    // it.
                    fileContents = _moveReport.GetReport();
                }
                else if (responseType == (int)FileType.CASSReport)
                {
                    string practiceName = GetPracticeName();
                    _cassReport = new PscCassReport(fileContents, receiveDate, practiceName);
                    fileContents = _cassReport.GetReport();
                }
                else
                {
                    // Only this branch sets renderSuccess here, and RenderTextFile always returns
                    // true, so generic text files never reach the classification below.
                    renderSuccess = RenderTextFile(fileContents);
                }

                if (renderSuccess)
                {
                    _isHtml = true;
                    _general.plainFileContents.Visible = false;
                    _general.htmlFileContentsControl.Visible = true;
                }
                AddBinding(this._general.FileName, "Text", data, "FileName");
            }

            if (!renderSuccess)
            {

                // Only the first 20 characters are examined. "<?xml version=" selects XML,
                // "<html>" must start within them to count as HTML, and any other prefix
                // containing both "<" and ">" is shown as XML with a declaration added.
                string testString = fileContents;
                testString = testString.Length > 20 ? testString.Substring(0, 20) : testString;

                if (testString.IndexOf("<html>") != -1)
                {
                    _isHtml = true;
                    _general.plainFileContents.Visible = false;
                    _general.htmlFileContentsControl.Visible = true;
                    _general.htmlFileContents.RenderHtml(fileContents);
                }
                else if (testString.IndexOf("<?xml") != -1)
                {
                    _isHtml = true;
                    string x = fileContents;

                    try
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.LoadXml(fileContents);
                    }
                    catch
                    {
                    }

                    _general.plainFileContents.Visible = false;
                    _general.htmlFileContentsControl.Visible = true;
                    _general.htmlFileContents.RenderXml(x);
                }
                else if (testString.IndexOf("<") != -1 && testString.IndexOf(">") != -1)
                {
                    _isHtml = true;
                    _general.plainFileContents.Visible = false;
                    _general.htmlFileContentsControl.Visible = true;
                    // Tagged content without its own declaration gets a UTF-8 XML declaration
                    // prepended before XML rendering.
                    _general.htmlFileContents.RenderXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + fileContents);
                }
                else
                {
                    _isHtml = false;
                    _general.htmlFileContentsControl.Visible = false;
                    _general.plainFileContents.Visible = true;
                    // The text box is bound to the FileContents column, so it shows the row's
                    // stored value rather than the local fileContents.
                    AddBinding(this._general.plainFileContents, "Text", data, "FileContents");
                }
            }


            _fileContents = fileContents;

            this._general.FileName.ReadOnly = true;
            this._general.ReceivedDate.ReadOnly = true;
            // The review state comes from the binding manager's current row, unlike the rendering
            // choice above, which used row 0.
            DataRowView row = (DataRowView)_bindingManager.Current;
            bool reviewed = false;
            var reviewedFlagValue = row["ReviewedFlag"];
            // Only a genuine bool counts. DBNull or any other type leaves reviewed false, so the
            // button stays enabled unless ReadOnly is set.
            if (typeof(bool) == reviewedFlagValue.GetType())
            {
                reviewed = (bool)reviewedFlagValue;
            }
            _reviewed.Enabled = (!reviewed) && (!ReadOnly);
        }

        /// <summary>
        /// Looks up row 0's practice name through the practice broker. On a failed response it
        /// calls the error handler and returns an empty name, so move and CASS reports are still
        /// built.
        /// </summary>
        private string GetPracticeName()
        {
            int practiceId = (int)_data[0]["PracticeID"];
            IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
            QueryServiceResponse qsr = practiceBroker.GetPracticeAbridgedDetail(practiceId);
            if (qsr.Success)
            {
                return qsr.Data.Tables["PRACTICE"].Rows[0]["Name"].ToString();
            }
            else
            {
                ExceptionHandler.HandleServiceResponseError(qsr, "", false);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns false when the embedded XSLT can't be loaded or the content isn't well-formed
        /// XML. Otherwise it hands both documents to the HTML view, renders with the view's own
        /// filter, and returns true.
        /// </summary>
        private bool x12_835ConvertAndRender(string xml)
        {
            bool ret = false;

            //	Load the 835 ERA transformation file
            System.Xml.XmlDocument transform = LoadDocumentFromResource(this.GetType(), "X12_835ToReadableERA.xslt");

            if (transform != null)
            {
                System.Xml.XmlDocument data = new System.Xml.XmlDocument();
                try
                {
                    data.LoadXml(xml);
                }
                catch (System.Xml.XmlException)
                {
                    return ret;
                }

                HtmlFileContents.TransformSource = transform;
                HtmlFileContents.TransformData = data;
                HtmlFileContents.RenderWithFilter(HtmlFileContents.GetRenderFilterHandler());
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// HTML-encodes the file first, so its own angle brackets display literally and only markup
        /// added by Patterns and claim-rejection formatting is live. The result is wrapped in a 9pt
        /// pre block so whitespace and columns are kept. It always returns true.
        /// </summary>
        private bool RenderTextFile(string fileContents)
        {
            bool ret = false;

            fileContents = System.Web.HttpUtility.HtmlEncode(fileContents);

            foreach (string key in this.Patterns.Keys)
            {
                RegexOptions options = RegexOptions.IgnoreCase;
                // A new case-insensitive Regex is built for each key on every render, and an
                // invalid pattern throws ArgumentException here.
                Regex regex = new Regex(key, options);

                fileContents = regex.Replace(fileContents, this.Patterns[key]);
            }

            int practiceId = (int)_data[0]["PracticeID"];
            // Claim-rejection formatting runs only when this practice has the feature enabled.
            bool shouldUseClaimRejectionServices = CustomerSettingsController.IsFeatureEnabled(practiceId, "dark-feature.pm-claim-rejection-support");

            if (shouldUseClaimRejectionServices)
            {
                fileContents = InsertFormattedClaimRejections(fileContents);
            }

            HtmlFileContents.RenderHtml(string.Format("<pre style=\"font-size: 9pt;\">{0}</pre>", fileContents));
            ret = true;

            return ret;
        }

        /// <summary>
        /// Searches the calling assembly for a resource named after the type's namespace with
        /// "Controls" replaced by "Data.", followed by the name. For this class that gives
        /// Norvavo.Superbill.Windows.Tasks.Practice.Claims.Data.X12_835ToReadableERA.xslt. A
        /// missing resource or bad XML makes it return null.
        /// </summary>
        private static System.Xml.XmlDocument LoadDocumentFromResource(Type type, String name)
        {
            System.Xml.XmlDocument ret = null;
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(assembly.GetManifestResourceStream(type.Namespace.Replace("Controls", "Data.") + name));
                ret = new System.Xml.XmlDocument();
                ret.Load(reader);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Returns the content untouched when row 0's Rejected count is DBNull or 0, so no broker
        /// call is made. Otherwise every occurrence of each result's OriginalText is replaced by
        /// its Description followed by a span of its error messages, and each later result sees the
        /// earlier replacements.
        /// </summary>
        private string InsertFormattedClaimRejections(string content)
        {
            var totalRejectedVal = _data.Table.Rows[0]["Rejected"];
            var totalRejected = totalRejectedVal == DBNull.Value ? 0 : Convert.ToInt32(totalRejectedVal);
            if (totalRejected == 0)
            {
                return content;
            }

            IClaimBroker claimBroker = BrokerFactory.GetClaimBroker();
            // Whether the algorithm runs server side is a global setting, unlike the per-practice
            // check that enabled this formatting.
            var useServerSideAlgorithm = CustomerSettingsController.IsFeatureEnabled("eng.claims-rejection-server-side-algorithm");
            var claimRejectionResults = ClaimRejectionHelper.GetClaimRejectionMessages(claimBroker, useServerSideAlgorithm, content, ClaimRejectionCodeSupport.Models.ClaimRejectionSource._277);
            foreach (var result in claimRejectionResults)
            {
                var descriptionHtml = string.Format("{0}<span>{1}</span>", result.Description, ClaimRejectionHelper.ClaimRejectionErrorMessagesToHtml(result));
                content = content.Replace(result.OriginalText, descriptionHtml);
            }

            return content;
        }

#endregion Private
        #endregion

        #region Event handlers
        /// <summary>
        /// Pushes pending edits from the bound controls, such as typed comments, into the current
        /// row before telling subscribers to save.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            UpdateDataSet();
            if (SaveComments != null)
            {
                SaveComments(this, null);
            }
        }

        /// <summary>
        /// Commits pending edits first so that printing sees the current field values.
        /// </summary>
        private void Print_Click(object sender, EventArgs e)
        {
            UpdateDataSet();
            if (Print != null)
            {
                Print(this, null);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        /// <summary>
        /// Only raises Reviewed. The button state is changed only by EnforceSecurity and the next
        /// bind.
        /// </summary>
        private void Reviewed_Click(object sender, EventArgs e)
        {
            if (Reviewed != null)
                Reviewed(this, null);
        }

        private void Pay_Click(object sender, EventArgs e)
        {
            if (PostPayment != null)
                PostPayment(this, null);
        }

        /// <summary>
        /// The Save to File button is hidden by BindData for non-835 responses.
        /// </summary>
        private void SaveERA_Click(object sender, EventArgs e)
        {
            if (SaveEra != null)
            {
                SaveEra(this, null);
            }
        }
        #endregion Event handlers

        #region DataSet manipulation
        private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
        }


        /// <summary>
        /// EndCurrentEdit writes the values of the bound controls into the current DataRowView.
        /// </summary>
        void UpdateDataSet()
        {
            _bindingManager.EndCurrentEdit();
        }
        #endregion DataSet manipulation
    }

    /// <summary>
    /// Pairs a patient id with a proposed address, both set only in the constructor. It is built
    /// from an "Update Address" link and sent through UpdatePatientAddress.
    /// </summary>
    public class PatientAddressDetail
    {
        int _ID;
        public int ID { get { return _ID; } }
        Norvavo.Windows.Forms.AutoAddress _NewAddress;
        public Norvavo.Windows.Forms.AutoAddress NewAddress { get { return _NewAddress; } }

        public PatientAddressDetail(int id, Norvavo.Windows.Forms.AutoAddress newAddress)
        {
            _ID = id;
            _NewAddress = newAddress;
        }
    }
}
