/*
 * Builds the Business Office Practice Home dashboard for one practice and turns clicks on its
 * links into task switches. The constructor picks an HTML5 or an IE-based control and caches the
 * user's permissions; OnLoadTask then fetches dashboard data once into a DataSet, whose "links"
 * table both feeds the XSLT page and serves as the lookup for later clicks. After the page
 * finishes loading, chart HTML is snapshotted, the saved chart choice is applied, and a
 * BackgroundWorker may fetch key indicators, which are written into the page once. Every page read
 * or write branches on which control exists, and counts cached in fields let the to-do list be
 * refreshed in place.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO.PatientStatementsService;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls;
using Norvavo.Windows.Styling;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    /// <summary>
    /// Registered under a task name; it shows the dashboard for the practice passed to the
    /// constructor and is marked not closeable. All DOM access goes through GetHTML, SetHTML and
    /// CallFunction, which hide the difference between the IE document model and script execution
    /// in the HTML5 control.
    /// </summary>
    [TaskName("Business Office Practice Home")]
    public class PracticeHomeTaskController : GenericTaskController
    {
        public override string Title
        {
            get
            {
                return "Practice Home";
            }
        }

        /// <summary>
        /// Makes a broker call every time it is read, with no caching. Response is read only after
        /// Success is true, so a failed call yields false. In GetDashboardData it is the last
        /// operand of an &amp;&amp; chain, so it is queried only when the other two conditions
        /// already hold.
        /// </summary>
        public bool IsStripeEnabled
        {
            get
            {
                GenericResponse<StatementsFilterSettings> response = _billBroker.GetPracticeStatementsDefaultFilters(_practiceId);
                return response.Success && response.Response.IsStripeEnabled;
            }
        }

        /// <summary>
        /// Raised through OnShortcutClicked just before the controller switches to the task behind
        /// a clicked section link.
        /// </summary>
        public EventHandler<ShortcutEntryEventArgs> ShortcutClicked;

        /// <summary>
        /// Static, so the lock in UpdateDashboardKeyIndicators is shared by every instance of this
        /// controller, not only this one.
        /// </summary>
        private static object locker = new object();

        private IDashboardBroker _broker = BrokerFactory.GetDashboardBroker();
        private IBillBroker _billBroker = BrokerFactory.GetBillBroker();
        private int _practiceId;
        /// <summary>
        /// Cached result of GetDashboardData. Its "links" table maps link ids to task names and
        /// parameters; HTML_LinkClicked looks clicks up in it, and UpdateDashboardKeyIndicators
        /// adds rows to it.
        /// </summary>
        private DataSet _ds;
        /// <summary>
        /// Set under the lock the first time key indicators are written, so later results are
        /// ignored and the section ids Reports0, Reports1 and so on are never added to the links
        /// table twice.
        /// </summary>
        private bool _KILoaded = false;
        /// <summary>
        /// Counts stored while the links are built or refreshed; RefreshToDoList formats its script
        /// from these fields, so a count keeps its old value whenever its gating conditions fail on
        /// refresh.
        /// </summary>
        private int _encounterStoreViewCount;
        private int _claimsToSendCount;
        private int _claimsRejectedCount;
        private int _claimsDeniedCount;
        private int _claimsNoResponseCount;
        private int _draftEncountersCount;
        private int _clearingHouseReportsCount;
        private int _eraToPocessCount;
        private int _paymentsToApplyCount;
        private int _onlinePaymentsToApplyCount;
        private int _patientStatementsToSendCount;
        private int _totalTasksCount;
        private int _overdueCount;
        private int _todayCount;
        /// <summary>
        /// Temp .png path. The chart bitmap is written here in both modes, but only the IE page
        /// refers to it; the HTML5 page gets a data URI instead.
        /// </summary>
        private string _chartFileName = "";
        /// <summary>
        /// Exactly one of these two ends up used. Many methods test _htmlControl first, so a
        /// non-null IE control means IE mode everywhere.
        /// </summary>
        private GenericHtmlControl _htmlControl;
        private GenericHtml5Control _html5Control;
        /// <summary>
        /// Snapshots of the two chart containers taken right after the page loads. The switch
        /// methods empty one container each time, so these copies are what let the chart be toggled
        /// back and forth.
        /// </summary>
        private string _dashboardChartDROHtml;
        private string _dashboardChartARAgingHtml;
        /// <summary>
        /// Image sources for the toggle button: a gif unpacked to a temp file in IE mode, an image
        /// URL in HTML5 mode. They are set only at the end of GetDashboardData.
        /// </summary>
        private string _chart_toggle_file1;
        private string _chart_toggle_file2;
        /// <summary>
        /// Created once per controller. Its handlers are attached in InitDashboardBackgroundWorker
        /// and detached in OnUnload.
        /// </summary>
        private BackgroundWorker _dashboardBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Values stored in the user preference; anything other than the A/R aging value is treated
        /// as the DRO chart when loading.
        /// </summary>
        private const string DASHBOARD_CHART_TYPE_DRO = "DRO";
        private const string DASHBOARD_CHART_TYPE_AR_AGING = "ARAGING";

        /// <summary>
        /// Permission results, computed once by EnforceSecurity in the constructor and read
        /// afterwards when links are built and gated, so a permission change is not reflected until
        /// a new controller is created.
        /// </summary>
        private bool _enterContactInfoAllowed;
        private bool _enterProvidersAllowed;
        private bool _enterServiceLocationsAllowed;
        private bool _enterProviderNumbersAllowed;
        private bool _enterGroupNumbersAllowed;
        private bool _setupEncounterFormsAllowed;
        private bool _configEClaimsAllowed;
        private bool _configPatientStatementsAllowed;
        private bool _encounterReviewAllowed;
        private bool _claimSendingAllowed;
        private bool _submitDraftEncountersAllowed;
        private bool _clearinghouseReportsAllowed;
        private bool _paymentApplicationsAllowed;
        private bool _patientStatementsSendingAllowed;
        private bool _reportsAllowed;
        private bool _dashboardReportsAllowed;
        private bool _settingsAllowed;
        private bool _paymentReceiveAllowed;
        private bool _claimFindAllowed;
        private bool _issuingRefundsAllowed;
        private bool _findPatientAllowed;
        private bool _trackEncounterAllowed;
        private bool _newPatientAllowed;
        private bool _newEncounterAllowed;
       
        private bool _configClosingDateAllowed;
        private bool _patientStatementDeliveryReportAllowed;

        /// <summary>
        /// The control must exist before EnforceSecurity runs and before OnLoadTask, because the
        /// base class hosts whichever control is stored in base._control.
        /// </summary>
        public PracticeHomeTaskController(int practiceId)
        {
            this._practiceId = practiceId;

            this.SetCloseable(false);

            // If NewInstance invokes the callback, the HTML5 field is cleared and an IE control is
            // created in its place; the null check below then hosts whichever field is still set
            // at that point.
            if (SystemSettingsController.UseHtml5Dashboard())
            {
                _html5Control = GenericHtml5Control.NewInstance(e =>
                {
                    _html5Control = null;
                    _htmlControl = new GenericHtmlControl();
                });
            }
            else
            {
                _htmlControl = new GenericHtmlControl(); // Create IE control
            }
            
            // This choice fixes the mode for the rest of the controller's life, since the later
            // branches test these same two fields.
            if (_html5Control != null)
            {
                base._control = _html5Control;
            }
            else
            {
                base._control = _htmlControl;
            }   
            
            // Runs last so that OnLoadTask can choose between the full and the restricted XSLT
            // based on _dashboardReportsAllowed.
            this.EnforceSecurity();
        }

        /// <summary>
        /// Loads the XSLT (full or restricted, by dashboard-report permission), edits it, builds
        /// the data XML from GetDashboardData, and wires events for whichever control is active. IE
        /// mode gives the control the source and data and renders through its filter; HTML5 mode
        /// transforms to an HTML string at once and loads it only when the control reports it is
        /// initialized.
        /// </summary>
        public override void OnLoadTask()
        {
            XmlDocument doc = LoadDocumentFromResource(this.GetType(), _dashboardReportsAllowed ? "PracticeHome.xslt" : "PracticeHomeRestricted.xslt");
            
            if (doc != null)
            {
                // When IsQuestCustomer is set, the help link's parent is emptied and the next
                // sibling's align attribute is set to center. This assumes that sibling exists and
                // already has an align attribute.
                if (CustomerSettingsController.IsQuestCustomer)
                {
                    var node =
                        doc.SelectSingleNode(
                            "//a[@href='https://help.vendor.example/PM/03_Dashboard_Overview/Payment_Velocity_and_Dashboard_Charts']");
                    if(node!=null)
                    {
                        node.ParentNode.NextSibling.Attributes["align"].Value = "center";
                        node.ParentNode.RemoveAll();
                    }
                }

                // The links table inside this DataSet is serialized into the data XML, so every
                // row added in GetDashboardData becomes input for the XSLT.
                DataSet ds = this.GetDashboardData();
                XmlDocument data = new XmlDocument();
                data.LoadXml(ds.GetXml());
                // Lets the XSLT branch on the hosting browser; it must run before the data is
                // given to the control or transformer.
                this.AddBrowserTypeToXml(data);

                if (_htmlControl != null)
                {
                    // Only in IE mode, every td whose width is 276 is narrowed to 269 before
                    // rendering.
                    var tdNodes = doc.SelectNodes("//td[@width='276']");
                    foreach (XmlElement node in tdNodes)
                    {
                        node.Attributes["width"].Value = "269";
                    }

                    this._htmlControl.TransformSource = doc;
                    this._htmlControl.TransformData = data;
                    // DocumentCompleted is subscribed before rendering starts so the completion of
                    // this render is caught.
                    this._htmlControl.DocumentCompleted += new EventHandler(HtmlControl_DocumentCompleted);
                    this._htmlControl.RenderWithFilter(this._htmlControl.GetRenderFilterHandler());
                    this._htmlControl.LinkClicked += new Norvavo.Windows.UI.Controls.Tasks.LinkClickedHandler(HTML_LinkClicked);
                }
                else
                {
                    // The page is transformed here and then passed through TransformImagesOnWeb,
                    // since HTML5 mode loads a finished HTML string instead of letting the control
                    // transform it.
                    var html = HtmlXslTransformer.TransformDocumentData(doc, data);
                    html = RenderFilter.TransformImagesOnWeb(html);

                    // LoadHtml waits for OnInitalized, so the HTML is not loaded before the
                    // control is ready.
                    _html5Control.OnInitalized += (s, args) =>
                    {
                        _html5Control.LoadHtml(html);
                    };

                    _html5Control.DocumentCompleted += HtmlControl_DocumentCompleted;
                    _html5Control.BeforeBrowse += _html5Control_BeforeBrowse;
                    // Popup targets are handed to Process.Start as strings instead of being opened
                    // inside the control.
                    _html5Control.PopupClicked += (s, args) => System.Diagnostics.Process.Start(args.Data.ToString());
                }
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Only navigations of type LINK_CLICKED go to HTML_LinkClicked, whose true or false result
        /// is returned; every other navigation type returns false.
        /// </summary>
        private bool _html5Control_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request, Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
        {
            if (navigationType == Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType.LINK_CLICKED)
            {
                return HTML_LinkClicked(request.Url);
            }

            return false;
        }

        /// <summary>
        /// Appends an empty browser element with a type attribute of "chrome" in HTML5 mode or "ie"
        /// otherwise, as a child of the data document's first node, for example a browser element
        /// with type "ie" under the dataset root.
        /// </summary>
        private void AddBrowserTypeToXml(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement("browser");
            XmlAttribute attribute = doc.CreateAttribute("type");
            attribute.Value = _html5Control != null ? "chrome" : "ie";
            element.Attributes.Append(attribute);
            doc.FirstChild.AppendChild(element);
        }

        /// <summary>
        /// Runs when the page finishes loading. In HTML5 mode it unsubscribes itself so a later
        /// navigation cannot run it again. It may show the unsupported-OS warning, then queues the
        /// chart and preference work on the UI thread.
        /// </summary>
        private void HtmlControl_DocumentCompleted(object sender, EventArgs e)
        {
            if (_html5Control != null)
            {
                _html5Control.DocumentCompleted -= HtmlControl_DocumentCompleted;
            }

            if (!CustomerSettingsController.IsQuestCustomer && SystemSettingsController.IsUnsupportedOSVersion())
            {
                // The warning image URL is passed as the single argument to the page function,
                // through the params overload of CallFunction.
                this.CallFunction("showUpgradeWarning", PMClientSection.CurrentConfiguration.UnSupportedOsVersions.WarningImageUrl);
            }

            // The chart HTML must be read before LoadPreferences, because SwitchToDROChart and
            // SwitchToARAgingChart each empty one of these containers. Reading afterwards would
            // lose one chart for good.
            MethodInvoker uiTask = () =>
            {
                this._dashboardChartDROHtml = GetHTML("chart_content_dro");
                this._dashboardChartARAgingHtml = GetHTML("chart_content_ar_aging");
                LoadPreferences();
                if (_dashboardReportsAllowed)
                {
                    InitDashboardBackgroundWorker();
                }
            };

            // Suppressing flow keeps the queued delegate from capturing the current
            // ExecutionContext; RestoreFlow has to run on the same thread after the call, which is
            // why the two calls surround BeginInvoke.
            ExecutionContext.SuppressFlow();

            this.Control.BeginInvoke(uiTask);
            ExecutionContext.RestoreFlow();
        }

        /// <summary>
        /// RunWorkerAsync throws if the worker is already busy, and each call adds the handlers
        /// again, so this is meant to run once, from the DocumentCompleted work.
        /// </summary>
        private void InitDashboardBackgroundWorker()
        {
            this._dashboardBackgroundWorker.DoWork += new DoWorkEventHandler(this.DashboardDataWorker_DoWork);
            this._dashboardBackgroundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(this.DashboardDataWorker_RunWorkerCompleted);
            this._dashboardBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a pool thread. GetBusinessManagerKeyIndicators handles its own exceptions and
        /// returns null, so e.Result is either a DataSet or null.
        /// </summary>
        private void DashboardDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = GetBusinessManagerKeyIndicators(this._practiceId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
        /// which is the UI thread here since the worker is started from the delegate queued on the
        /// control, so the DOM can be updated directly. A null or non-DataSet result does nothing,
        /// and any error is passed to ExceptionHandler.
        /// </summary>
        private void DashboardDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }

            try
            {
                if (e.Cancelled)
                {
                    return;
                }
                if (e.Error != null)
                {
                    throw e.Error;
                }
                if (e.Result != null)
                {
                    DataSet data = e.Result as DataSet;
                    if (data != null)
                    {
                        this.UpdateDashboardKeyIndicators(data);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Writes the month, quarter and year key-indicator tables into panelMonth, panelQuarter
        /// and panelYear, adds one links row per indicator so cells are clickable, and sets the
        /// last-updated text. It writes at most once per controller, guarded by _KILoaded under the
        /// lock.
        /// </summary>
        private void UpdateDashboardKeyIndicators(DataSet data)
        {
            lock (locker)
            {
                if (_KILoaded)
                {
                    return;
                }
                _KILoaded = true;

                Hashtable ht = new Hashtable();
                GeneralParameters gp = new GeneralParameters();
                StringBuilder builder = new StringBuilder(500);

                // One counter runs across all three periods, so section ids stay unique in the
                // links table's primary key. With three month rows and two quarter rows before
                // each table's last row, ids run Reports0 to Reports2 for the month and Reports3
                // to Reports4 for the quarter.
                int i = 0;

                // Get associated data tables
                DataTable dtmonth = data.Tables["KeyIndicatorsMonth"];
                DataTable dtquarter = data.Tables["KeyIndicatorsQuarter"];
                DataTable dtyear = data.Tables["KeyIndicatorsYear"];
                // Rows are added to the cached links table after the page XML was built, so they
                // serve only click lookups, not the transform.
                DataTable links = _ds.Tables["links"];

                // Update Month
                if (dtmonth.Rows.Count > 1)
                {
                    // A table needs more than one row, since its last row is not an indicator; the
                    // month table's last row holds the last-updated time read below. The same
                    // Hashtable and GeneralParameters object is shared by every month row.
                    ht.Add("CustomDateRange", ReportCustomDateRangeSetting.ReportDateRangeType.MonthToDate.ToString());

                    gp.Add("ReportName", "Key Indicators Summary", true);
                    gp.Add("ReportOverrideParameters", ht);

                    builder.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    builder.Append(
                        "<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    // Stops one short of the end, skipping the trailing row; with 5 rows, indexes
                    // 0 to 3 become table rows.
                    for (var x = 0; x < dtmonth.Rows.Count - 1; x++)
                    {
                        DataRow row = dtmonth.Rows[x];

                        string indicator = (string)row["Indicator"];
                        string amount = this.formatAmount(row["Amount"]);
                        string percent = this.formatPercent(row["PercentOfChange"]);

                        // Each cell of a row links to the same section, and links.Rows.Add fills
                        // id, section, description, task name and parameters; securityBlocked
                        // takes its default of false.
                        string sectionName = "Reports" + i;


                        builder.Append("<tr><td><a href=\"section:" + sectionName + "\">" + indicator + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + amount + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + percent +
                                       "</a></td></tr>");
                        // Clicking any month cell opens the Key Indicators Summary report with a
                        // month-to-date override, through the links row added here.
                        links.Rows.Add(sectionName, "indicatorsM", "", "Report V2 Viewer", gp);
                        i++;
                    }
                    builder.Append("</table>");

                    SetHTML("panelMonth", builder.ToString());
                }

                // Update Quarter
                if (dtquarter.Rows.Count > 1)
                {
                    // Fresh objects per period, since the month rows still refer to the earlier
                    // gp; reusing it would change their report range.
                    ht = new Hashtable();
                    ht.Add("CustomDateRange", ReportCustomDateRangeSetting.ReportDateRangeType.QuarterToDate.ToString());

                    gp = new GeneralParameters();
                    gp.Add("ReportName", "Key Indicators Summary", true);
                    gp.Add("ReportOverrideParameters", ht);

                    builder = new StringBuilder(500);
                    builder.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    builder.Append(
                        "<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    for (var x = 0; x < dtquarter.Rows.Count - 1; x++)
                    {
                        DataRow row = dtquarter.Rows[x];

                        string indicator = (string)row["Indicator"];
                        string amount = this.formatAmount(row["Amount"]);
                        string percent = this.formatPercent(row["PercentOfChange"]);

                        string sectionName = "Reports" + i;


                        builder.Append("<tr><td><a href=\"section:" + sectionName + "\">" + indicator + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + amount + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + percent +
                                       "</a></td></tr>");
                        links.Rows.Add(sectionName, "indicatorsQ", "", "Report V2 Viewer", gp);
                        i++;
                    }
                    builder.Append("</table>");

                    SetHTML("panelQuarter", builder.ToString());
                }

                // Update Year
                if (dtyear.Rows.Count > 1)
                {
                    ht = new Hashtable();
                    ht.Add("CustomDateRange", ReportCustomDateRangeSetting.ReportDateRangeType.YearToDate.ToString());

                    gp = new GeneralParameters();
                    gp.Add("ReportName", "Key Indicators Summary", true);
                    gp.Add("ReportOverrideParameters", ht);


                    builder = new StringBuilder(500);
                    builder.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    builder.Append(
                        "<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    for (var x = 0; x < dtyear.Rows.Count - 1; x++)
                    {
                        DataRow row = dtyear.Rows[x];

                        string indicator = (string)row["Indicator"];
                        string amount = this.formatAmount(row["Amount"]);
                        string percent = this.formatPercent(row["PercentOfChange"]);

                        string sectionName = "Reports" + i;


                        builder.Append("<tr><td><a href=\"section:" + sectionName + "\">" + indicator + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + amount + "</a></td>");
                        builder.Append("<td align=\"right\"><a href=\"section:" + sectionName + "\">" + percent +
                                       "</a></td></tr>");
                        links.Rows.Add(sectionName, "indicatorsY", "", "Report V2 Viewer", gp);
                        i++;
                    }
                    builder.Append("</table>");

                    SetHTML("panelYear", builder.ToString());
                }

                // Update Last Updated Date/Time
                DateTime dt = Convert.ToDateTime(dtmonth.Rows[dtmonth.Rows.Count - 1]["Amount"]);
                // Uses the Amount column of the month table's last row as the update time, so the
                // month table must have at least one row; the date and time use the current
                // culture's short formats.
                string strDt = "Last Updated: " + dt.ToShortDateString() + " " + dt.ToShortTimeString();
                SetHTML("lastUpdatedDateTime", strDt);
                // Calls the page script that shows the month panel, so the month view is what
                // appears after the indicators load.
                CallFunction("switchPanelsM");
            }
        }

        /// <summary>
        /// Chooses the other chart by reading the displayed title; "Payment Velocity" in any letter
        /// case means the DRO chart is showing.
        /// </summary>
        private void ToggleDashboardChart()
        {
            var title = this.GetHTML("chart_title");
            if (title.ToUpper() == "PAYMENT VELOCITY")
            {
                this.SwitchToARAgingChart();
            }
            else
            {
                this.SwitchToDROChart();
            }
        }

        /// <summary>
        /// IE mode reads the element's InnerHtml directly. HTML5 mode evaluates a jQuery expression
        /// and maps a null result to an empty string, so callers such as ToggleDashboardChart and
        /// SavePreferences get a string for a missing element.
        /// </summary>
        private string GetHTML(string id)
        {
            if (this._htmlControl != null)
            {
                return this._htmlControl.Document.GetElementById(id).InnerHtml;
            }
            else
            {
                string html = (string)_html5Control.EvaluateScript(string.Format("$('#{0}').html();", id));

                if (html == null)
                {
                    return "";
                }

                return html;
            }
        }

        /// <summary>
        /// In HTML5 mode the HTML is embedded inside a single-quoted script string literal, so
        /// carriage returns and line feeds are removed first; a raw line break would end the
        /// literal and the script would not run.
        /// </summary>
        private void SetHTML(string id, string html)
        {
            if (this._htmlControl != null)
            {
                this._htmlControl.Document.GetElementById(id).InnerHtml = html;
            }
            else
            {
                html = ReduceMultiLineString(html);
                _html5Control.ExecuteScript(string.Format("$('#{0}').html('{1}');", id, html));
            }
        }

        /// <summary>
        /// The no-argument form runs functionName() as script in HTML5 mode and InvokeScript in IE
        /// mode.
        /// </summary>
        private void CallFunction(string functionName)
        {
            if (_htmlControl != null)
            {
                this._htmlControl.Document.InvokeScript(functionName);
            }
            else
            {
                _html5Control.ExecuteScript(functionName + "();");
            }
        }
        
        /// <summary>
        /// Passes arguments through to InvokeScript in IE mode and to the ExecuteScript overload
        /// with arguments in HTML5 mode.
        /// </summary>
        private void CallFunction(string functionName, params object[] args)
        {
            if (_htmlControl != null)
            {
                this._htmlControl.Document.InvokeScript(functionName, args);
            }
            else
            {
                _html5Control.ExecuteScript(functionName, args);
            }
        }
        

        /// <summary>
        /// Shows the DRO chart by setting the title, restoring the saved DRO HTML, emptying the A/R
        /// container and switching the button image. The saved HTML is set in both modes, so the
        /// snapshot must already be taken.
        /// </summary>
        private void SwitchToDROChart()
        {
            if (this._htmlControl != null)
            {
                this._htmlControl.Document.GetElementById("chart_title").InnerHtml = "Payment Velocity";
                this._htmlControl.Document.GetElementById("chart_content_dro").InnerHtml = _dashboardChartDROHtml;
                this._htmlControl.Document.GetElementById("chart_content_ar_aging").InnerHtml = "";
                this._htmlControl.Document.GetElementById("toggle_chart_button").SetAttribute("src", _chart_toggle_file1);
            }
            else
            {
                // Both updates go out as one script, with the saved HTML flattened to one line for
                // the same reason as in SetHTML.
                _html5Control.ExecuteScript(String.Format(@"
$('#chart_title').html('Payment Velocity');
$('#chart_content_dro').html('{0}');
$('#chart_content_ar_aging').html('');
$('#toggle_chart_button').attr('src', '{1}');
", ReduceMultiLineString(_dashboardChartDROHtml), _chart_toggle_file1));
            }
        }

        /// <summary>
        /// Mirror of SwitchToDROChart: the title becomes "A/R Aging", the DRO container is emptied
        /// and the A/R snapshot restored.
        /// </summary>
        private void SwitchToARAgingChart()
        {
            if (this._htmlControl != null)
            {
                this._htmlControl.Document.GetElementById("chart_title").InnerHtml = "A/R Aging";
                this._htmlControl.Document.GetElementById("chart_content_dro").InnerHtml = "";
                this._htmlControl.Document.GetElementById("chart_content_ar_aging").InnerHtml = _dashboardChartARAgingHtml;
                this._htmlControl.Document.GetElementById("toggle_chart_button").SetAttribute("src", _chart_toggle_file2);
            }
            else
            {
                _html5Control.ExecuteScript(String.Format(@"
$('#chart_title').html('A/R Aging');
$('#chart_content_dro').html('');
$('#chart_content_ar_aging').html('{0}');
$('#toggle_chart_button').attr('src', '{1}');
", ReduceMultiLineString(_dashboardChartARAgingHtml), _chart_toggle_file2));
            }
        }

        /// <summary>
        /// Removes line breaks by splitting on CR and LF and joining with nothing, so "a\r\nb"
        /// becomes "ab"; spaces and other whitespace are kept.
        /// </summary>
        private string ReduceMultiLineString(string text)
        {
            return String.Join("", text.Split(new [] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Returns the broker's DataSet only when the response is present and successful;
        /// otherwise, or on an exception, it returns null, which the worker completion handler
        /// ignores.
        /// </summary>
        private DataSet GetBusinessManagerKeyIndicators(int practiceId)
        {
            DataSet returnDs = null;

            try
            {
                QueryServiceResponse response = _broker.GetBusinessManagerKeyIndicators(practiceId);

                if (response != null && response.Success)
                {
                    returnDs = response.Data;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            return returnDs;
        }

        /// <summary>
        /// Finalizer disposes the HTML controls on their owning UI thread when the task is collected.
        /// </summary>
        ~PracticeHomeTaskController()
        {
            // Finalizers run on the finalizer thread, so disposal is queued on the control's own
            // thread with BeginInvoke, which needs a created handle; hence the IsHandleCreated
            // check.
            if (_htmlControl != null && !_htmlControl.IsDisposed && _htmlControl.IsHandleCreated)
            {
                try
                {
                    _htmlControl.BeginInvoke(new MethodInvoker(_htmlControl.Dispose));
                }
                catch (InvalidOperationException)
                {
                    // The handle was destroyed meanwhile; nothing is left to dispose here.
                }
            }
            
            if (_html5Control != null && !_html5Control.IsDisposed && _html5Control.IsHandleCreated)
            {
                try
                {
                    _html5Control.BeginInvoke(new MethodInvoker(_html5Control.Dispose));
                }
                catch (InvalidOperationException)
                {
                    // The handle was destroyed meanwhile; nothing is left to dispose here.
                }
            }
        }

        /// <summary>
        /// Reads each permission into a field. Several flags combine a single permission with
        /// HasAnyPermission over add/delete and edit variants. _encounterReviewAllowed and
        /// _trackEncounterAllowed come from the same encounter-store permission, and the
        /// closing-date flag is not tied to a permission.
        /// </summary>
        private void EnforceSecurity()
        {
            _enterContactInfoAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeSettingContactInformation);

            // This call passes two permissions as one SecurityPermissions set instead of a single
            // value.
            _enterProvidersAllowed = SystemSettingsController.HasPermission(
                new SecurityPermissions(
                new SecurityPermission[] {
                    SecurityPermission.MedicalOfficeSettingsProviderBrowser,
                    SecurityPermission.MedicalOfficeSettingsProviderDetail }));

            _enterServiceLocationsAllowed = SystemSettingsController.HasPermission(
                new SecurityPermissions(
                new SecurityPermission[] {
                    SecurityPermission.MedicalOfficeSettingsServiceLocationBrowser,
                    SecurityPermission.MedicalOfficeSettingsServiceLocationDetail }));

            _enterProviderNumbersAllowed = SystemSettingsController.HasPermission(
                new SecurityPermissions(
                new SecurityPermission[] {
                    SecurityPermission.MedicalOfficeSettingsProviderBrowser,
                    SecurityPermission.MedicalOfficeSettingsProviderNumbersDetail }));



            // Group numbers need the browser permission and, through HasAnyPermission, also the
            // add/delete or the edit detail permission.
            _enterGroupNumbersAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeSettingGroupNumberBrowser) &&
                SystemSettingsController.HasAnyPermission(new SecurityPermissions(
                    new SecurityPermission[] {
                        SecurityPermission.MedicalOfficeSettingsGroupNumberDetailAddDelete,
                        SecurityPermission.MedicalOfficeSettingsGroupNumberDetailEdit
                    }));


            _setupEncounterFormsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeSettingTemplateBrowser) &&
                SystemSettingsController.HasAnyPermission(new SecurityPermissions(
                    new SecurityPermission[] {
                        SecurityPermission.MedicalOfficeSettingsTemplateDetailAddDelete,
                        SecurityPermission.MedicalOfficeSettingsTemplateDetailEdit
                    }));

            _configEClaimsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeSettingElectronicClaimsOption);
            _configPatientStatementsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeSettingPatientStatementOption);


            _encounterReviewAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterStore);
            // Claim sending needs the send-claims command permission together with either of the
            // two workflow send permissions in the list.
            _claimSendingAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeClaimBrowserCommandsSendClaims) &&
                SystemSettingsController.HasAnyPermission(new SecurityPermissions(
                    new SecurityPermission[] {
                        SecurityPermission.MedicalOfficeWorkflowSendClaimsNoErrorClaims,
                        SecurityPermission.MedicalOfficeTitaniumWorkflowSendClaims }));

            _submitDraftEncountersAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterStore) &&
                SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterBrowserCommandSubmitToEncounterStore);

            _clearinghouseReportsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeClearinghouseReportBrowser);

            _paymentApplicationsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficePaymentBrowser);

            _patientStatementsSendingAllowed = SystemSettingsController.HasPermission(
                new SecurityPermissions(
                new SecurityPermission[] {
                    SecurityPermission.MedicalOfficePatientStatementBrowserCommandsSendPatientStatement,
                    SecurityPermission.MedicalOfficeClaimBrowserCommandsSendClaims}));

            // _dashboardReportsAllowed decides whether the full or restricted XSLT is loaded, and
            // _reportsAllowed gates the Reports links and the chart links.
            _reportsAllowed = SystemSettingsController.HasAnyPermission(SystemSettingsController.ReportPermissions);
            _patientStatementDeliveryReportAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeReportGroupSearch);
            _dashboardReportsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeDashboardReports);
            _settingsAllowed = SystemSettingsController.HasAnyPermission(
                new SecurityPermissions(
                new SecurityPermission[] {
                    SecurityPermission.MedicalOfficeSettingContactInformation,
                    SecurityPermission.MedicalOfficeSettingsProviderBrowser,
                    SecurityPermission.MedicalOfficeSettingsServiceLocationBrowser,
                    SecurityPermission.MedicalOfficeSettingGroupNumberBrowser,
                    SecurityPermission.MedicalOfficeSettingsUsersBrowser,
                    SecurityPermission.MedicalOfficeBusinessRuleAuthority,
                    SecurityPermission.MedicalOfficeSettingsFeeScheduleBrowser,
                    SecurityPermission.MedicalOfficeSettingTemplateBrowser,
                    SecurityPermission.MedicalOfficeSettingPatientStatementOption,
                    SecurityPermission.MedicalOfficeWorkflowAccountSettings
                }));



            _paymentReceiveAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficePaymentBrowserCommandsAddPayment);

            _claimFindAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeClaimBrowserCommandsSendClaims);

            _issuingRefundsAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeRefundBrowser);
            _findPatientAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficePatientBrowser);
            _trackEncounterAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterStore);
            _newPatientAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficePatientDetail);
            _newEncounterAllowed = SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterComponentAllowCreateEncounter);



            // Always true, so the closing-date to-do depends only on the server's Show flag.
            _configClosingDateAllowed = true;
        }

        /// <summary>
        /// The resource name is the type's namespace plus ".Data." plus the file name, for example
        /// the General namespace followed by ".Data.PracticeHome.xslt", read from the calling
        /// assembly.
        /// </summary>
        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly asm = Assembly.GetCallingAssembly();
            using (StreamReader sr = new StreamReader(asm.GetManifestResourceStream(type.Namespace + ".Data." + name)))
            {
                string xml = sr.ReadToEnd();

                // Rebranding and translation act on the raw text before parsing, so placeholders
                // anywhere in the markup, attributes included, are replaced.
                xml = AppearanceManager.RebrandStringWithShortName(xml);

                xml = Controller.Instance.TranslateValues(xml);

                XmlDocument doc = new XmlDocument();
                doc.Load(new StringReader(xml));
                return doc;
            }
        }

        /// <summary>
        /// Handles "section:" links by id lookup in the links table and "action:" links by name; it
        /// returns true when it acted on the link or showed a block message, and false for anything
        /// it does not recognize, including an unknown section id.
        /// </summary>
        private bool HTML_LinkClicked(string link)
        {
            if (link.StartsWith("section:"))
            {
                // Find link info in dashboard substitution data
                string id = link.Substring("section:".Length);
                // Find works because the links table's primary key is the id column; for
                // "section:claimstosend" the id is "claimstosend".
                DataRow row = _ds.Tables["links"].Rows.Find(id);
                if (row != null)
                {
                    // The cast relies on the column's default of false for rows added without a
                    // value.
                    if (!(bool)row["securityBlocked"])
                    {
                        // Build task request
                        TaskRequest req = new TaskRequest();
                        req.TaskName = row["taskname"].ToString();
                        req.RequestMode = RequestMode.Standard;
                        
                        object parms = row["taskparameters"];
                        // Rows added without parameters hold DBNull, so both null and DBNull leave
                        // req.Parameters unset.
                        if (parms != null && DBNull.Value != parms)
                        {
                            req.Parameters = (ParametersObject)parms;
                        }

                        ShortcutEntryEventArgs args = new ShortcutEntryEventArgs("practice-home", req.TaskName, this._practiceId);

                        // The switch is deferred through BeginInvoke so it runs on the UI thread.
                        // The event is raised before OnSwitchTo, so subscribers see the click
                        // before the new task opens.
                        MethodInvoker invoker = () =>
                        {
                            // Only the statements wizard is tracked. The tracking call is wrapped
                            // so that any exception from it is swallowed and never stops the task
                            // switch.
                            if (req.TaskName == "Patient Statements Submit Wizard")
                            {
                                try
                                {
                                    AmplitudeClient.Track(_practiceId,
                                        new AmplitudeEvent()
                                        {
                                            EventType = "Billing: Patient Statements Wizard Launched",
                                            EventProperties = new Dictionary<string, object>()
                                            {
                                                { "Source", "BusinessManagerDashboard" },
                                                {"Section", row["section"].ToString()}
                                            }
                                        });
                                }
                                catch
                                {
                                }
                            }

                            OnShortcutClicked(args);

                            this.OnSwitchTo(req);
                        };

                        BeginInvoke(invoker);
                        return true;
                    }
                    else
                    {
                        // Blocked links show the row's own message. The caption is the active
                        // form's text, or the application name when no form is active.
                        MessageBox.Show(row["securityMessage"].ToString(), (Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]), MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        return true;
                    }
                }
            }
            else if (link.StartsWith("action:"))
            {
                // Action names are compared in upper case, so "action:switchChart" and
                // "action:SWITCHCHART" both toggle the chart.
                string action = link.Substring("action:".Length);

                if (action.ToUpper() == "SWITCHCHART")
                {
                    BeginInvoke(new MethodInvoker(this.ToggleDashboardChart));
                    return true;
                }

                if (action.ToUpper() == "REFRESHTODOLIST")
                {
                    BeginInvoke(new MethodInvoker(this.RefreshToDoList));
                    return true;
                }

                if (action.ToUpper() == "SHOWWINDOWSEOLHELP")
                {
                    BeginInvoke(new MethodInvoker(this.OpenWindowsEOLHelp));
                    return true;
                }

                if (action.ToUpper() == "HIDEUPGRADEWARNING")
                {
                    BeginInvoke(new MethodInvoker(this.HideUpgradeWarning));
                    return true;
                }
            }

            // Returned for unknown actions, for section ids not in the links table and for links
            // with neither prefix.
            return false;
        }

        /// <summary>
        /// Queues the action on the control's thread when called from another thread and runs it
        /// inline otherwise. ExecutionContext flow is suppressed around the queueing for the same
        /// reason as in HtmlControl_DocumentCompleted.
        /// </summary>
        private void BeginInvoke(MethodInvoker action)
        {
            if (this.Control.InvokeRequired)
            {
                ExecutionContext.SuppressFlow();

                this.Control.BeginInvoke(action);

                ExecutionContext.RestoreFlow();
            }
            else
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Re-queries the to-do counts and rewrites only the anchor and span text the page already
        /// has, keyed by the element ids created in GetDashboardData. It calls _html5Control
        /// directly, which matches that the refresh action comes through an HTML5 page link.
        /// </summary>
        private void RefreshToDoList()
        {
            UpdateToDoList();
            ToDoListLastUpdatedDateAndTime();


            // The same pluralization as in GetDashboardData is used. For rejected claims, a count
            // of 1 gives "1 Rejected" and "claim" plus " that needs", while 3 gives "3 Rejected"
            // and "s that need", which reads "claims that need".
            string updateToDoListScript = string.Format(@"
                                        $('#usertaskanchor').html('{0}');
                                        $('#encounterstoreviewanchor').html('{1}');
                                        $('#claimstosendanchor').html('{2}');
                                        $('#claimsrejectedanchor').html('{3}');
                                        $('#claimsrejectedspan').html('{4}');
                                        $('#claimsdeniedanchor').html('{5}');
                                        $('#claimsdeniedspan').html('{6}');
                                        $('#claimsnoresponseanchor').html('{7}');
                                        $('#claimsnoresponsespan').html('{8}');
                                        $('#draftencountersanchor').html('{9}');
                                        $('#clearinghousereportsanchor').html('{10}');
                                        $('#eratoprocessanchor').html('{11}');
                                        $('#paymentstoapplyanchor').html('{12}');
                                        $('#onlinepaymentstoapplyanchor').html('{13}');
                                        $('#patientstatementstosendanchor').html('{14}');
                                        ",
                _totalTasksCount + (_totalTasksCount > 1 ? " tasks" : " task"),
                _encounterStoreViewCount + " Encounter" + (1 == _encounterStoreViewCount ? "" : "s"),
                _claimsToSendCount + " Claim" + (1 == _claimsToSendCount ? "" : "s"),
                _claimsRejectedCount + " Rejected",
                (1 == _claimsRejectedCount ? "" : "s") + " that need" + (1 == _claimsRejectedCount ? "s" : ""),
                _claimsDeniedCount + " Denied",
                (1 == _claimsDeniedCount ? "" : "s") + " that need" + (1 == _claimsDeniedCount ? "s" : ""),
                _claimsNoResponseCount + " No Response",
                (1 == _claimsNoResponseCount ? "" : "s") + " that need" + (1 == _claimsNoResponseCount ? "s" : ""),
                _draftEncountersCount + " Draft Encounter" + (_draftEncountersCount > 1 ? "s" : ""),
                _clearingHouseReportsCount + " Clearinghouse Report" + (1 == _clearingHouseReportsCount ? "" : "s"),
                _eraToPocessCount + " Electronic Remittance Advice" + (1 == _eraToPocessCount ? "" : "s"),
                _paymentsToApplyCount + " Payment" + (1 == _paymentsToApplyCount ? "" : "s"),
                _onlinePaymentsToApplyCount + " Online Payment" + (1 == _onlinePaymentsToApplyCount ? "" : "s"),
                _patientStatementsToSendCount + " Patient Statement" + (1 == _patientStatementsToSendCount ? "" : "s")
                );

            // The script targets elements by id; ids for rows that were never added to the page
            // simply match nothing.
            _html5Control.ExecuteScript(updateToDoListScript);
        }

        /// <summary>
        /// Opens the help URL from configuration with window.open inside the HTML5 page.
        /// </summary>
        private void OpenWindowsEOLHelp()
        {
            string openWindowsEOLHelpScript = string.Format(@"window.open('{0}')", PMClientSection.CurrentConfiguration.UnSupportedOsVersions.WarningHelpUrl);
            _html5Control.ExecuteScript(openWindowsEOLHelpScript);
        }

        private void HideUpgradeWarning()
        {
            _html5Control.ExecuteScript("hideUpgradeWarning()");
        }

        /// <summary>
        /// Repeats the permission and feature gating of GetDashboardData but only updates the count
        /// fields, without adding links. Counts whose conditions fail keep their previous values.
        /// </summary>
        private void UpdateToDoList()
        {
            var result = _broker.GetDashboardBusinessManager(_practiceId, SystemSettingsController.UserId);
            DataTable toDoList = result.ToDoList;
            // FindRows searches by the view's sort key, so the sort must be set before any lookup.
            // Every key used below must be present, since [0] on an empty result throws.
            toDoList.DefaultView.Sort = "TodoType ASC";

            DataRowView row;
            bool force = false;

            bool dashboardPatientStatements = false;
            bool dashboardClearinghouseReports = false;
            bool featureEnabled = false;

            // Feature flags come only from a PracticeController section; under any other section
            // they stay false, and every count gated on featureEnabled is left unchanged.
            if (this.Section is Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)
            {
                dashboardPatientStatements = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.PatientStatements);
                dashboardClearinghouseReports = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.Clearinghouse);
                ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EmailSendReceive);
                ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EFaxSendReceive);
                featureEnabled = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EncounterV3ReviewQueue);
            }

            // Task counts are read only with the dashboard permission; the total is overdue plus
            // due today, as in GetDashboardData.
            if (SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeDashboard))
            {
                DataRowView overdueRow = toDoList.DefaultView.FindRows("CountOverdueTasks")[0];
                DataRowView todayRow = toDoList.DefaultView.FindRows("CountTodayTasks")[0];

                this._overdueCount = (int)overdueRow["Count"];
                this._todayCount = (int)todayRow["Count"];

                this._totalTasksCount = this._overdueCount + this._todayCount;
            }

            // With force false, each block depends on the row's Show column, then on the
            // permission flag and the feature flags.
            row = toDoList.DefaultView.FindRows("CountReviewEncounters")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._encounterReviewAllowed)
                {
                    if (featureEnabled) this._encounterStoreViewCount = (int)row["Count"];
                }
            }

            row = toDoList.DefaultView.FindRows("CountClaimsToSend")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._claimSendingAllowed)
                {
                    if (featureEnabled) this._claimsToSendCount = (int)row["Count"];
                }
            }

            row = toDoList.DefaultView.FindRows("CountClaimsRejected")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._claimSendingAllowed)
                {
                    if (featureEnabled) this._claimsRejectedCount = (int)row["Count"];
                }
            }

            row = toDoList.DefaultView.FindRows("CountClaimsDenied")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._claimSendingAllowed)
                {
                    if (featureEnabled) this._claimsDeniedCount = (int)row["Count"];
                }
            }

            row = toDoList.DefaultView.FindRows("CountClaimsNoResponse")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._claimSendingAllowed)
                {
                    if (featureEnabled) this._claimsNoResponseCount = (int)row["Count"];
                }
            }

            // Draft Encounters
            row = toDoList.DefaultView.FindRows("CountDraftEncounters")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._submitDraftEncountersAllowed)
                {
                    if (featureEnabled) this._draftEncountersCount = (int)row["Count"];
                }
            }

            // Clearinghouse Reports
            row = toDoList.DefaultView.FindRows("CountClearingHouseReportsToReview")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._clearinghouseReportsAllowed)
                {
                    if (dashboardClearinghouseReports)
                    {
                        if (featureEnabled) this._clearingHouseReportsCount = (int)row["Count"];
                    }
                }
            }

            // ERAs 
            row = toDoList.DefaultView.FindRows("CountERAToProcess")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._clearinghouseReportsAllowed)
                {
                    if (dashboardClearinghouseReports)
                    {
                        if (featureEnabled) this._eraToPocessCount = (int)row["Count"];
                    }
                }
            }

            // Payments to Apply
            row = toDoList.DefaultView.FindRows("CountPaymentsToApply")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._paymentApplicationsAllowed)
                {
                    this._paymentsToApplyCount = (int)row["Count"];
                }
            }

            // Online Payments to Apply
            row = toDoList.DefaultView.FindRows("OnlinePaymentsToApply")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._paymentApplicationsAllowed)
                {
                    this._onlinePaymentsToApplyCount = (int)row["Count"];
                }
            }

            // Patient Statements to Send
            row = toDoList.DefaultView.FindRows("CountPatientStatementsToSend")[0];
            if ((bool)row["Show"] || force)
            {
                if (this._patientStatementsSendingAllowed)
                {
                    if (dashboardPatientStatements)
                    {
                        if (featureEnabled) this._patientStatementsToSendCount = (int)row["Count"];
                    }
                }
            }
        }

        /// <summary>
        /// Stamps the to-do list with the local current time, in contrast to the key-indicator
        /// stamp, which comes from the data.
        /// </summary>
        private void ToDoListLastUpdatedDateAndTime()
        {
            DateTime dt = DateTime.Now;
            string strDt = "Last Updated: " + dt.ToShortDateString() + " " + dt.ToShortTimeString();

            SetHTML("todolist-lastUpdatedDateTime", strDt);
        }

        /// <summary>
        /// Raises the event only when there are subscribers, passing this controller as sender.
        /// </summary>
        private void OnShortcutClicked(ShortcutEntryEventArgs args)
        {
            if (ShortcutClicked != null)
            {
                ShortcutClicked(this, args);
            }
        }

        /// <summary>
        /// Builds the dashboard DataSet once and caches it in _ds; later calls return the cache. It
        /// creates the links table, adds to-do, workflow and chart rows according to the server's
        /// Show flags, the permission fields and the feature flags, then saves the chart bitmap. On
        /// a caught exception it returns whatever _ds holds at that point, which is null if the
        /// failure came before the DataSet was created.
        /// </summary>
        private DataSet GetDashboardData()
        {
            int drovalue = 0;
            int droBenchmarkValue = 0;

            if (this._ds == null)
            {
                try
                {
                    var result = _broker.GetDashboardBusinessManager(_practiceId, SystemSettingsController.UserId);
                    DataTable toDoList = result.ToDoList;
                    DataTable providersNoNumbers = result.ProvidersWithoutNumber;
                    DataTable dro = result.DaysRevenueOutstanding;
                    // Without a DRO row both values stay 0, which selects the lowest meter image
                    // below.
                    if(dro.Rows.Count > 0) 
                    {
                        drovalue = Convert.ToInt32(dro.Rows[0]["DaysRevenueOutstanding"]);
                        droBenchmarkValue = Convert.ToInt32(dro.Rows[0]["benchmarkDRO"]);
                    }
                    _chartFileName = ResourceLoader.GetTempFileName(".png");
                    // HTML5 mode embeds the server graphic as a base64 PNG data URI; IE mode
                    // points at the temp file, which is only written near the end of this method.
                    string chartPath = _html5Control != null ? "data:image/png;base64," + Convert.ToBase64String(result.Graphic) : _chartFileName;

                    this._ds = new DataSet("dashboard");
                    DataTable links = new DataTable("links");
                    links.Columns.Add("id", typeof(string));
                    links.Columns.Add("section", typeof(string));
                    links.Columns.Add("description", typeof(string));
                    links.Columns.Add("taskname", typeof(string));
                    links.Columns.Add("taskparameters", typeof(object));
                    links.Columns.Add("securityBlocked", typeof(bool));
                    links.Columns.Add("securityMessage", typeof(string));
                    // The default lets rows added with only five values count as not blocked,
                    // which HTML_LinkClicked relies on when it casts this column.
                    links.Columns["securityBlocked"].DefaultValue = false;
                    // Ids must be unique; a duplicate id would make Rows.Add throw a
                    // ConstraintException, so per-provider and key-indicator rows carry counters
                    // in their ids.
                    links.PrimaryKey = new DataColumn[] { links.Columns["id"] };

                    toDoList.DefaultView.Sort = "TodoType ASC";

                    bool force = false;
                    DataRowView row;

                    bool dashboardPatientStatements = false;
                    bool dashboardClearinghouseReports = false;
                    bool emailSendReceive = false;
                    bool eFaxSendReceive = false;
                    bool featureEnabled = false;

                    if (this.Section is Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)
                    {
                        dashboardPatientStatements = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.PatientStatements);
                        dashboardClearinghouseReports = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.Clearinghouse);
                        emailSendReceive = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EmailSendReceive);
                        eFaxSendReceive = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EFaxSendReceive);
                        featureEnabled = ((Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)this.Section).SoftwareFeatures.AllowFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.EncounterV3ReviewQueue);
                    }

                    // The flagged-messages row is read without checking Show; only a count above
                    // zero adds the link.
                    DataRowView flaggedMessagesRow = toDoList.DefaultView.FindRows("FlaggedMessages")[0];
                    int flaggedMessagesCount = (int)flaggedMessagesRow["Count"];

                    if (flaggedMessagesCount > 0)
                    {
                        GeneralParameters flaggedParameters;
                        flaggedParameters = new GeneralParameters();
                        flaggedParameters.Add("ConversationStateFilter", ConversationStateFilter.Open);
                        // A count of 1 gives "1 Flagged Message" and "requires follow-up"; 3 gives
                        // "3 Flagged Messages" and "require follow-up".
                        string flaggedMessages = string.Format("You have <a id=\"flagged-messages-anchor\" href=\"section:flagged-messages\">{0} Flagged Message" + (flaggedMessagesCount > 1 ? "s" : "") + "</a> that require" + (flaggedMessagesCount > 1 ? "" : "s") + " follow-up.", flaggedMessagesCount);
                        links.Rows.Add("flagged-messages", "todo2", flaggedMessages, "messages-task", flaggedParameters);

                    }

                    if (SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeDashboard))
                    {
                        DataRowView overdueRow = toDoList.DefaultView.FindRows("CountOverdueTasks")[0];
                        DataRowView todayRow = toDoList.DefaultView.FindRows("CountTodayTasks")[0];

                        this._overdueCount = (int)overdueRow["Count"];
                        this._todayCount = (int)todayRow["Count"];

                        this._totalTasksCount = this._overdueCount + this._todayCount;


                        // The anchor id usertaskanchor lets RefreshToDoList later replace only the
                        // count text. A total above 1 uses "tasks", anything else "task".
                        string totalTasksCount = string.Format("You have <a id=\"usertaskanchor\" href=\"section:usertask\">{0} {1}</a> ", _totalTasksCount, _totalTasksCount > 1 ? "tasks" : "task");
                        var detailParameters = new SimpleDetailParameters(-1, false);

                        // The three cases are exclusive and choose both the suffix and the
                        // parameter value: both counts above zero give 6, only today gives 2, only
                        // overdue gives 1. With none of them the parameter stays -1 and no row is
                        // added, since the total is then 0.
                        if (this._overdueCount > 0 && this._todayCount > 0)
                        {
                            totalTasksCount += "overdue or due today.";
                            detailParameters = new SimpleDetailParameters(6, false);
                        }

                        if (this._overdueCount == 0 && this._todayCount > 0)
                        {
                            totalTasksCount += "due today.";
                            detailParameters = new SimpleDetailParameters(2, false);
                        }

                        if (this._overdueCount > 0 && this._todayCount == 0)
                        {
                            totalTasksCount += "overdue.";
                            detailParameters = new SimpleDetailParameters(1, false);
                        }

                        if (this._totalTasksCount > 0)
                        {
                            links.Rows.Add("usertask", "todo2", totalTasksCount, "User Task Browser", detailParameters);
                        }
                    }


                    row = toDoList.DefaultView.FindRows("NeedContactInfo")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._enterContactInfoAllowed)
                        {
                            links.Rows.Add("entercontactinfo", "todo1", "Enter the <a href=\"section:entercontactinfo\">Practice Information</a> for the medical practice.", "Practice Detail");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedProviders")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._enterProvidersAllowed)
                        {
                            links.Rows.Add("enterproviders", "todo1", "Add one or more <a href=\"section:enterproviders\">Providers</a> associated with the medical practice.", "Provider Browser");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedServiceLocations")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._enterServiceLocationsAllowed)
                        {
                            links.Rows.Add("enterservicelocations", "todo1", "Add one or more <a href=\"section:enterservicelocations\">Service Locations</a> where Providers render services.", "Service Location Browser");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedProviderNumbers")[0];
                    // This check uses Show alone, and the per-provider rows also need a
                    // ProvidersWithoutNumber table.
                    if ((bool)row["Show"])
                    {
                        if (providersNoNumbers != null && this._enterProviderNumbersAllowed)
                        {
                            // Ids get a running counter, so two providers become
                            // enterprovidernumbers0 and enterprovidernumbers1, each opening
                            // Provider Detail for that provider's id.
                            int counter = 0;
                            foreach (DataRow pRow in providersNoNumbers.Rows)
                            {
                                string providerName = (string)pRow["ProviderFullName"];
                                int providerId = (int)pRow["ProviderID"];
                                links.Rows.Add("enterprovidernumbers" + counter, "todo1", "Setup the <a href=\"section:enterprovidernumbers" + counter + "\">Provider Numbers</a> for " + providerName, "Provider Detail", new SimpleDetailParameters(providerId, true));
                                counter++;
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedGroupNumber")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._enterGroupNumbersAllowed)
                        {
                            links.Rows.Add("entergroupnumbers", "todo1", "Setup the <a href=\"section:entergroupnumbers\">Group Numbers</a> for the medical practice.", "Group Number Browser");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedEncounterForm")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._setupEncounterFormsAllowed)
                        {
                            if (eFaxSendReceive)
                            {
                                // The encounter-form link also needs the EFaxSendReceive and
                                // review-queue feature flags, besides the setup permission.
                                if(featureEnabled) links.Rows.Add("setupencounterforms", "todo1", "Setup one or more <a href=\"section:setupencounterforms\">Encounter Forms</a> for the medical practice.", "Template Browser");
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedElectronicClaimConfigure")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._configEClaimsAllowed)
                        {
                            if (dashboardClearinghouseReports)
                            {
                                if (featureEnabled) links.Rows.Add("confeclaims", "todo1", "Configure the <a href=\"section:confeclaims\">Electronic Claims Options</a> for the medical practice.", "Electronic Claims Options Browser");
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedPatientStatmentConfigure")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._configPatientStatementsAllowed)
                        {
                            if (dashboardPatientStatements)
                            {
                                links.Rows.Add("confpatientstatements", "todo1", "Configure the <a href=\"section:confpatientstatements\">Patient Statement Options</a> for the medical practice.", "Electronic Patient Statements Options Browser");
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountReviewEncounters")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._encounterReviewAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._encounterStoreViewCount = (int)row["Count"];
                                // This row is blocked again by the encounter-store permission, so
                                // even a shown link can end in the block message.
                                links.Rows.Add("encounterstoreview", "todo2", "You have <a id=\"encounterstoreviewanchor\" href=\"section:encounterstoreview\">" + this._encounterStoreViewCount + " Encounter" + (1 == this._encounterStoreViewCount ? "" : "s") + "</a> to review.", "Encounter Browser", null, !SystemSettingsController.HasPermission(SecurityPermission.MedicalOfficeEncounterStore), "Sorry, you do not have the rights to access encounters.");
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountClaimsToSend")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._claimSendingAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._claimsToSendCount = (int)row["Count"];
                                links.Rows.Add("claimstosend", "todo2", "You have <a id=\"claimstosendanchor\" href=\"section:claimstosend\">" + this._claimsToSendCount + " Claim" + (1 == this._claimsToSendCount ? "" : "s") + "</a> to send.", "Claim Browser", new ClaimBrowserTaskParameters());
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountClaimsRejected")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._claimSendingAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._claimsRejectedCount = (int)row["Count"];
                                // The span around the plural text has its own id so
                                // RefreshToDoList can rewrite the wording along with the count.
                                links.Rows.Add("claimsrejected", "todo2", "You have <a id=\"claimsrejectedanchor\" href=\"section:claimsrejected\">" + this._claimsRejectedCount + " Rejected</a> claim<span id=\"claimsrejectedspan\">" + (1 == this._claimsRejectedCount ? "" : "s") + " that need" + (1 == this._claimsRejectedCount ? "s" : "") + "</span> follow-up.", "Claim Browser", new ClaimBrowserTaskParameters(ClaimStatusFilter.Rejected));
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountClaimsDenied")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._claimSendingAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._claimsDeniedCount = (int)row["Count"];
                                links.Rows.Add("claimsdenied", "todo2",
                                    "You have <a id=\"claimsdeniedanchor\" href=\"section:claimsdenied\">" + this._claimsDeniedCount +
                                        " Denied</a> claim<span id=\"claimsdeniedspan\">" + (1 == this._claimsDeniedCount ? "" : "s") +
                                        " that need" + (1 == this._claimsDeniedCount ? "s" : "") +
                                        "</span> to be resolved.", "Claim Browser", new ClaimBrowserTaskParameters(ClaimStatusFilter.Denied));
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountClaimsNoResponse")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._claimSendingAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._claimsNoResponseCount = (int)row["Count"];
                                links.Rows.Add("claimsnoresponse", "todo2", "You have <a id=\"claimsnoresponseanchor\" href=\"section:claimsnoresponse\">" + this._claimsNoResponseCount + " No Response</a> claim<span id=\"claimsnoresponsespan\">" + (1 == this._claimsNoResponseCount ? "" : "s") + " that need" + (1 == this._claimsNoResponseCount ? "s" : "") + "</span> to be reviewed.", "Claim Browser", new ClaimBrowserTaskParameters(ClaimStatusFilter.PendingPayer));
                            }
                        }
                    }

                    // Draft Encounters
                    row = toDoList.DefaultView.FindRows("CountDraftEncounters")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._submitDraftEncountersAllowed)
                        {
                            if (featureEnabled)
                            {
                                this._draftEncountersCount = (int)row["Count"];
                                // Draft encounters pluralize only above 1; the link opens the
                                // Encounter Browser on the Drafts tab.
                                links.Rows.Add("draftencounters", "todo2",
                                    "You have <a id=\"draftencountersanchor\" href=\"section:draftencounters\">" +
                                        this._draftEncountersCount + " Draft Encounter" +
                                        (this._draftEncountersCount > 1 ? "s" : "") +
                                        "</a> to submit to the Business Office.", "Encounter Browser", new GeneralParameters("DefaultTab", EncounterFilter.Drafts));
                            }
                        }
                    }

                    // Clearinghouse Reports
                    row = toDoList.DefaultView.FindRows("CountClearingHouseReportsToReview")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._clearinghouseReportsAllowed)
                        {
                            if (dashboardClearinghouseReports)
                            {
                                if (featureEnabled)
                                {
                                    // Clearinghouse reports and ERAs open the same browser and
                                    // differ only in the QueryArea value passed with the practice
                                    // id.
                                    GeneralParameters ghParameters = new GeneralParameters();
                                    ghParameters.Add("PracticeID", this._practiceId);
                                    ghParameters.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.Clearinghouse);
                                    this._clearingHouseReportsCount = (int)row["Count"];
                                    links.Rows.Add("clearinghousereports", "todo2",
                                        "You have <a id=\"clearinghousereportsanchor\" href=\"section:clearinghousereports\">" +
                                            this._clearingHouseReportsCount + " Clearinghouse Report" +
                                            (1 == this._clearingHouseReportsCount ? "" : "s") +
                                            "</a> to review.", "Practice Clearinghouse Report Browser", ghParameters);
                                }
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountERAToProcess")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._clearinghouseReportsAllowed)
                        {
                            if (dashboardClearinghouseReports)
                            {
                                if (featureEnabled)
                                {
                                    GeneralParameters ghParameters = new GeneralParameters();
                                    ghParameters.Add("PracticeID", this._practiceId);
                                    ghParameters.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.ERA);
                                    this._eraToPocessCount = (int)row["Count"];
                                    links.Rows.Add("eratoprocess", "todo2",
                                        "You have <a id=\"eratoprocessanchor\" href=\"section:eratoprocess\">" +
                                            this._eraToPocessCount +
                                            " Electronic Remittance Advice" + (1 == this._eraToPocessCount ? "" : "s") +
                                            "</a> to process.", "Practice Clearinghouse Report Browser", ghParameters);
                                }
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountPaymentsToApply")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._paymentApplicationsAllowed)
                        {
                            this._paymentsToApplyCount = (int)row["Count"];
                            links.Rows.Add("paymentstoapply", "todo2", "You have <a id=\"paymentstoapplyanchor\" href=\"section:paymentstoapply\">" + this._paymentsToApplyCount + " Payment" + (1 == this._paymentsToApplyCount ? "" : "s") + "</a> to apply.", "Payment Browser");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("OnlinePaymentsToApply")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._paymentApplicationsAllowed)
                        {
                            GeneralParameters ghParameters = new GeneralParameters();
                            ghParameters.Add("OnlineTab", true);
                            ghParameters.Add("PracticeID", this._practiceId);

                            this._onlinePaymentsToApplyCount = (int)row["Count"];
                            links.Rows.Add("onlinepaymentstoapply", "todo2", "You have <a id=\"onlinepaymentstoapplyanchor\" href=\"section:onlinepaymentstoapply\">" + this._onlinePaymentsToApplyCount + " Online Payment" + (1 == this._onlinePaymentsToApplyCount ? "" : "s") + "</a> to apply.", "Payment Browser", ghParameters);
                        }
                    }

                    // Shown only with the EmailSendReceive feature. The StringValue must have at
                    // least 10 characters, since the three Substring calls read positions 0 to 9.
                    row = toDoList.DefaultView.FindRows("KFaxDnis")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (emailSendReceive)
                        {
                            string dnis = row["StringValue"].ToString();
                            // Formats digits as "(AAA) BBB-CCCC."; for example "0123456789"
                            // becomes "(012) 345-6789.". The task name is empty.
                            links.Rows.Add("kfaxnumber", "todo2", "You can fax documents to kFax # " + string.Format("({0}) {1}-{2}.", dnis.Substring(0, 3), dnis.Substring(3, 3), dnis.Substring(6, 4)), "");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountPatientStatementsToSend")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._patientStatementsSendingAllowed)
                        {
                            if (dashboardPatientStatements)
                            {
                                if(featureEnabled) {
                                    this._patientStatementsToSendCount = (int)row["Count"];
                                    links.Rows.Add("patientstatementstosend", "todo3", "You have <a id=\"patientstatementstosendanchor\" href=\"section:patientstatementstosend\">" + this._patientStatementsToSendCount + " Patient Statement" + (1 == this._patientStatementsToSendCount ? "" : "s") + "</a> to send.", "Patient Statements Submit Wizard");
                                }
                            }
                        }
                    }

                    // Needs the delivery-report permission, the named customer feature flag and
                    // IsStripeEnabled, tested in that order so the broker call is made last.
                    if (this._patientStatementDeliveryReportAllowed && CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.pm-statements-reports-galvatron") && IsStripeEnabled)
                    {
                        links.Rows.Add("patientstatementsdelivery", "todo3", "You should review your <a id=\"patientstatementsdeliveryanchor\" href=\"section:patientstatementsdelivery\"> Patient Statement Delivery Report </a> to address statements that were undeliverable.", "ReportPatientStatementsDelivery" );
                    }

                    row = toDoList.DefaultView.FindRows("NeedReviewReports")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._reportsAllowed)
                        {
                            links.Rows.Add("monthlyreports", "todo3", "You should review monthly <a href=\"section:monthlyreports\">Reports</a> for omissions or errors.", "Reports Home");
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedAdjustClosingDate")[0];
                    if ((bool)row["Show"] || force)
                    {
                        if (this._configClosingDateAllowed)
                        {
                            links.Rows.Add("reportoptions", "todo3", "You should review the <a href=\"section:reportoptions\">Report Closing Date</a>.", "Report Options");
                        }
                    }

                    // Parameters for the new-payment and new-refund workflow links, each starting
                    // with id -1 and editing off.
                    GeneralParameters gp = new GeneralParameters();
                    gp.Add("PaymentID", -1, true);
                    gp.Add("Editing", false);

                    GeneralParameters gpRefund = new GeneralParameters();
                    gpRefund.Add("RefundID", -1, true);
                    gpRefund.Add("Editing", false);

                    // Workflow links are always added, with securityBlocked carrying the
                    // permission and feature result, so the page can show them and clicks lead to
                    // the block message instead of the task.
                    links.Rows.Add("newpatient", "workflow", "", "Patient Detail New", new GeneralParameters(), !this._newPatientAllowed, "Sorry, you do not have access to create patient records.");
                    links.Rows.Add("findpatient", "workflow", "", "Patient Browser", new GeneralParameters(), !this._findPatientAllowed, "Sorry, you do not have access to patient records.");
                    links.Rows.Add("reviewencounters", "workflow", "", "Encounter Browser", null, (!this._trackEncounterAllowed || !featureEnabled), "Sorry, you do not have access to encounter records.");
                    links.Rows.Add("newencounter", "workflow", "", "Encounter Detail", new GeneralParameters("EncounterCommand", EncounterCommand.Create, true), (!this._newEncounterAllowed || !featureEnabled), "Sorry, you do not have access to create encounter records.");
                    links.Rows.Add("practicesettings", "workflow", "", "Settings Home", null, !this._settingsAllowed, "Sorry, you do not have access to practice settings.");
                    links.Rows.Add("generatereports", "workflow", "", "Reports Home", null, !this._reportsAllowed, "Sorry, you do not have access to reports.");

                    links.Rows.Add("receivepayment", "workflow", "", "Receive Payment New", gp, !this._paymentReceiveAllowed || !featureEnabled, "Sorry, you do not have access to create a payment.");
                    links.Rows.Add("trackclaimsstatus", "workflow", "", "Claim Browser", new ClaimBrowserTaskParameters(), (!this._claimFindAllowed || !featureEnabled), "Sorry, you do not have access to track claim status.");
                    links.Rows.Add("sendclaims", "workflow", "", "Claim Browser", new ClaimBrowserTaskParameters(), (!this._claimSendingAllowed || !featureEnabled), "Sorry, you do not have access to send claims.");
                    links.Rows.Add("sendpatientstatements", "workflow", "", "Patient Statements Submit Wizard", null, (!this._patientStatementsSendingAllowed || !dashboardPatientStatements || !featureEnabled), "Sorry, you do not have access to send patient statements.");
                    links.Rows.Add("issuerefund", "workflow", "", "Refund Detail", gpRefund, !this._issuingRefundsAllowed || !featureEnabled, "Sorry, you do not have access to issue refunds.");

                    // The description column carries the chart path or data URI and the DRO values
                    // into the XSLT input.
                    links.Rows.Add("chartlink", "chart", chartPath, "Reports Home", null, !this._reportsAllowed, "Sorry, you do not have access to view reports.");
                    // Gets an image token for the meter picked from the DRO value by
                    // GetDROBackgroundImage.
                    links.Rows.Add("dro_background", "dro_background", GetDROBackgroundImage(drovalue), "Reports Home", null, !this._reportsAllowed, "Sorry, you do not have access to view reports.");
                    links.Rows.Add("practice_dro", "chart_dro", drovalue.ToString(), "Reports Home", null, !this._reportsAllowed, "Sorry, you do not have access to view reports.");
                    links.Rows.Add("benchmark_dro", "benchmark_dro", droBenchmarkValue.ToString(), "Reports Home", null, !this._reportsAllowed, "Sorry, you do not have access to view reports.");

                    // The DRO analysis link opens its report over the last 90 days up to today.
                    Hashtable ht = new Hashtable();
                    ht.Add("BeginDate", DateTime.Today.AddDays(-90));
                    ht.Add("EndDate", DateTime.Today);

                    GeneralParameters gpr = new GeneralParameters();
                    gpr.Add("ReportName", "Day Revenue Outstanding Analysis");
                    gpr.Add("ReportOverrideParameters", ht);

                    links.Rows.Add("dro_report", "dro_report", "", "Report V2 Viewer", gpr, !this._reportsAllowed, "Sorry, you do not have access to view reports.");
                    // A five-value row with id "reports" and section indicatorsM, unblocked and
                    // without parameters.
                    links.Rows.Add("reports", "indicatorsM", "", "Report V2 Viewer");

                    // Added only after every row is in place; GetXml later serializes it along
                    // with the DataSet.
                    this._ds.Tables.Add(links);

                    
                    // The bitmap is saved to _chartFileName in both modes. The toggle image
                    // sources are set inside the same using block, so if the save throws they stay
                    // null.
                    MemoryStream ms = new MemoryStream(result.Graphic);

                    using (Bitmap bitmap = new Bitmap(ms))
                    {
                        bitmap.Save(_chartFileName, System.Drawing.Imaging.ImageFormat.Png);

                        _chart_toggle_file1 = _html5Control != null ? "https://cdn.vendor.example/pmstatic/img/client-dashboard/chart_toggle_01_newstyle_.png" : ResourceLoader.GetTempResourceFile("Practice.General.Images.chart_toggle_01.gif");
                        _chart_toggle_file2 = _html5Control != null ? "https://cdn.vendor.example/pmstatic/img/client-dashboard/chart_toggle_02_newstyle_.png" : ResourceLoader.GetTempResourceFile("Practice.General.Images.chart_toggle_02.gif");
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // SQL errors are reported but not rethrown, so the method still returns the
                    // possibly partial _ds.
                    ExceptionHandler.HandleException(ex);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // This is expected to happen sometimes when clients machines do not have FPU settings on MMX
                    //  http://support.microsoft.com/default.aspx?scid=http://support.microsoft.com:80/support/kb/articles/Q319/0/60.ASP&NoWebContent=1
                    // So just eat it - App processings a normal alt + print scrn does the same thing
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                }
            }
            // Returns the cache even when an earlier call failed, so a failed load is not retried
            // by later calls.
            return this._ds;
        }

        /// <summary>
        /// Bands the DRO value into four images: 30 gives Fmt(25), 60 gives Fmt(45), 85 gives
        /// Fmt(50) and 100 gives Fmt(75). The bounds are inclusive, so 45 still falls in the first
        /// band.
        /// </summary>
        private string GetDROBackgroundImage(int daysRevenueOutstanding)
        {
            string chartFileName;
            if (daysRevenueOutstanding <= 45)
                chartFileName = Fmt(25);
            else if (daysRevenueOutstanding <= 81)
                chartFileName = Fmt(45);
            else if (daysRevenueOutstanding <= 90)
                chartFileName = Fmt(50);
            else
                chartFileName = Fmt(75);

            return chartFileName;
        }

        /// <summary>
        /// Returns a bracketed image token that names an embedded resource by number, not a file
        /// path.
        /// </summary>
        private string Fmt(int days)
        {
            return string.Format("[[image[MedicalOffice.General.Images.dro_meter_newstyle_{0}.png]]]", days);
        }

        /// <summary>
        /// Treats DBNull as 0, multiplies by 100 and truncates toward zero, with a plus sign only
        /// for positive values: "0.125" gives "+12%", "-0.3" gives "-30%", and 0 gives "0%". Text
        /// that decimal.Parse cannot read gives an empty string.
        /// </summary>
        private string formatPercent(object percent)
        {
            if (percent == DBNull.Value)
                percent = 0;

            decimal decimalPercent = 0;
            bool success = false;
            try
            {
                // Parsing the ToString text uses the current culture's number format.
                decimalPercent = decimal.Parse(percent.ToString());
                decimalPercent = decimalPercent * 100;
                success = true;
            }
            catch (FormatException) { }

            if (!success) return string.Empty;

            string appendment = "";
            if (decimalPercent > 0)
            {
                appendment = "+";
            }

            return string.Format("{0}{1}%", appendment, (int)decimalPercent);

        }

        /// <summary>
        /// Adds thousands separators only to text starting with "$", by inserting at most two
        /// commas by position. "$1234" becomes "$1,234"; "$1234567" becomes "$1234,567" and then
        /// "$1,234,567". Text without "$" and DBNull (shown as "0") come back unchanged.
        /// </summary>
        private string formatAmount(object amount)
        {
            if (amount == DBNull.Value)
                amount = 0;

            string tmp = amount.ToString();

            if (tmp.StartsWith("$"))
            {
                if (tmp.Length > 4)
                {
                    tmp = tmp.Substring(0, tmp.Length - 3) + "," + tmp.Substring(tmp.Length - 3, 3);
                }
                // Runs on the already changed string, so the 7 counts the first comma plus the
                // three digits after it.
                if (tmp.Length > 8)
                {
                    tmp = tmp.Substring(0, tmp.Length - 7) + "," + tmp.Substring(tmp.Length - 7, 7);
                }
            }

            return tmp;
        }

        /// <summary>
        /// Saves the chart choice, then detaches the worker handlers; removing with a new delegate
        /// works because delegates compare equal when target and method match. The finally block
        /// makes sure base.OnUnload always runs.
        /// </summary>
        protected override void OnUnload()
        {
            try
            {
                this.SavePreferences();
                // The handlers are detached even if the worker never started.
                this._dashboardBackgroundWorker.DoWork -= new DoWorkEventHandler(this.DashboardDataWorker_DoWork);
                this._dashboardBackgroundWorker.RunWorkerCompleted -=
                    new RunWorkerCompletedEventHandler(this.DashboardDataWorker_RunWorkerCompleted);
            }
            finally
            {
                base.OnUnload();
            }
        }

        /// <summary>
        /// Restores the saved chart type: DRO, A/R aging, or DRO for any other value or when
        /// nothing is saved. It must run after the chart HTML snapshots are taken, since every
        /// branch restores from them.
        /// </summary>
        protected void LoadPreferences()
        {
            var preferences = new List<PreferenceValue>();
            var settings = UserPreferencesHelper.PracticeHomeDashboardSettings;
            preferences.Add(settings);
            UserPreferencesController.Preferences.GetSettings(preferences);

            // A null Value means no preference was stored, and the DRO chart is shown.
            if (settings.Value != null)
            {
                var preference = DashboardSettings.CreateInstance(settings.Value);
                if (preference.ChartType == DASHBOARD_CHART_TYPE_DRO)
                    SwitchToDROChart();
                else if (preference.ChartType == DASHBOARD_CHART_TYPE_AR_AGING)
                    SwitchToARAgingChart();
                else
                    SwitchToDROChart();
            }
            else
            {
                SwitchToDROChart();
            }
        }

        /// <summary>
        /// Saves DRO when the displayed title is "Payment Velocity" in any letter case and A/R
        /// aging otherwise, including an empty title. Any exception is swallowed so unloading goes
        /// on.
        /// </summary>
        protected void SavePreferences()
        {
            try
            {
                DashboardSettings settingsData = new DashboardSettings();
                var title = GetHTML("chart_title");
                if (title.ToUpper() == "PAYMENT VELOCITY")
                    settingsData.ChartType = DASHBOARD_CHART_TYPE_DRO;
                else
                    settingsData.ChartType = DASHBOARD_CHART_TYPE_AR_AGING;

                PreferenceValue pValue = UserPreferencesHelper.PracticeHomeDashboardSettings;
                pValue.Value = settingsData.ToString();
                UserPreferencesController.Preferences.SetSetting(pValue);
            }
            catch (Exception)
            {
            }
        }
    }
}
