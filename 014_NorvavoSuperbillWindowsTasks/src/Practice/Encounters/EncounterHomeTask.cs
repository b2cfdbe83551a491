/*
 * Builds the Encounters home page as HTML from an XSL template and a DataSet of link sections. The
 * constructor reads two clearinghouse app settings. If either one is true, it fetches practice
 * data to decide whether e-claims and e-statements sending are active, then creates the HTML
 * control. OnLoadTask turns GetData's sections into XML, renders them, and listens for link
 * clicks. A click on "section:<id>" rebuilds the sections, finds the row by id and switches to
 * that row's task. GetData adds each row only when the user has the matching permission; the
 * clearinghouse row also depends on the flags set in the constructor.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System.Configuration;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Home page task that links to the encounter related sections.
    /// </summary>
    [TaskName("Encounters Home")]
    [SoftwareFeatureRestriction(SoftwareFeature.Encounters)]
    public class EncounterHomeTask : GenericTaskController
    {
        /// <summary>
        /// These texts fill the description column of the rows built in GetData.
        /// </summary>
        const string LINK_DESCRIPTION_ENCOUNTERS = "Add, modify, review, and change the status of encounters.";
        const string LINK_DESCRIPTION_CLAIMS = "Review a list of claims by current status, post new transactions, print paper claims, and submit electronic claims.";
        const string LINK_DESCRIPTION_PAYMENTS = "Post new payments and review any unapplied payments.";
        const string LINK_DESCRIPTION_REFUNDS = "Issue refunds for the unapplied portion of any payments.";
        const string LINK_DESCRIPTION_CAPITATED_ACCOUNTS = "Setup and manage your capitated accounts.";
        const string LINK_DESCRIPTION_CLEARINGHOUSE_REPORTS = "View a list of clearinghouse reports for claim processing, electronic reports, and patient statements.";

        /// <summary>
        /// Set only in the constructor, and left false unless both the config setting and the
        /// practice data allow sending; they control the clearinghouse reports row.
        /// </summary>
        bool _eClaimsSendEnabled = false;
        bool _eStatementsSendEnabled = false;

        int _practiceId;
        public override string Title
        {
            get { return "Encounters Home"; }
        }

        /// <summary>
        /// The same object is stored in _control, which hosts the rendered page.
        /// </summary>
        IHtmlControl _htmlControl;

        #region Constructors
        public EncounterHomeTask(int practiceId)
        {
            _practiceId = practiceId;

            bool eStatementsEnabled = false;
            bool eSuperbillsEnabled = false;

            try
            {
                // A missing or non-boolean setting makes bool.Parse throw; the empty catch leaves
                // the flag false.
                eStatementsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]);
            }
            catch { }

            try
            {
                eSuperbillsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]);
            }
            catch { }

            if (eSuperbillsEnabled || eStatementsEnabled)
            {
                // Practice data is fetched only when at least one clearinghouse setting is true.
                DataSet dsPracticeData = FetchPracticeData();
                // On failure FetchPracticeData returns an empty DataSet, so the table is null,
                // practiceRow is null and both flags stay false.
                DataTable practiceTable = dsPracticeData.Tables["PRACTICE"];
                DataRow practiceRow = (practiceTable != null && practiceTable.Rows.Count > 0) ? practiceTable.Rows[0] : null;

                // E-claims needs the setting, a practice row, an enrollment status of Completed
                // and the send flag set.
                _eClaimsSendEnabled = eSuperbillsEnabled && practiceRow != null
                                        && ((int)practiceRow["EClaimsEnrollmentStatusID"] == ((int)eClaimsEnrollmentStatus.Completed)
                                            && (bool)practiceRow["EClaimsSendEnabled"]);

                // E-statements needs the setting, a practice row, and both the enrollment flag and
                // the send flag.
                _eStatementsSendEnabled = eStatementsEnabled && practiceRow != null
                                          && (bool)practiceRow["EnrolledForEStatements"]
                                          && (bool)practiceRow["EStatementsSendEnabled"];
            }

            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled(
                "dark-feature.pm-use-only-html5"));

            _htmlControl.PreviewKeyDown += HtmlControl_PreviewKeyDown;
            _control = (Control)_htmlControl;
        }


        #endregion

        #region Public Methods
        public override void OnLoadTask()
        {
            // The template is looked up by task name in "XSLTemplates"; if none is found, nothing
            // is rendered, but the base load still runs.
            XmlDocument html = base.LoadXslTemplate(TaskName, "XSLTemplates");
            if (html != null)
            {
                DataSet data = GetData();
                XmlDocument ddd = new XmlDocument();
                // GetXml produces a "sections" root with one "section" element per row, which is
                // the data the XSL template transforms.
                ddd.LoadXml(data.GetXml());

                _htmlControl.TransformSource = html;
                _htmlControl.TransformData = ddd;

                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                _htmlControl.LinkClicked += HTML_LinkClicked;
            }

            base.OnLoadTask();
        }

        #endregion

        #region Private Methods


        private bool HTML_LinkClicked(string link)
        {
            // Links without the "section:" prefix return false, leaving them unhandled here.
            if (link.StartsWith("section:"))
            {
                string id = link.Substring("section:".Length);
                // Sections are rebuilt rather than cached, so permissions are checked again at
                // click time; for example, "section:1" finds id "1", the Claim Browser row.
                DataRow dr = this.GetData().Tables["section"].Rows.Find(id);
                if (dr != null)
                {
                    TaskRequest req = new TaskRequest();
                    req.TaskName = dr["taskname"].ToString();
                    req.RequestMode = RequestMode.New;
                    // Rows added with five values hold DBNull here, not null, so the "as" cast
                    // gives null parameters for them.
                    if (dr["taskparameters"] != null)
                    {
                        req.Parameters = dr["taskparameters"] as ParametersObject;
                    }
                    try
                    {
                        // Exceptions from switching are swallowed, and the link still counts as
                        // handled.
                        OnSwitchTo(req);
                    }
                    catch { }
                    return true;
                }
            }
            return false;
        }


        #endregion

        #region Event Handlers

        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only a bare Escape closes the task; modified keys do not.
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        #endregion

        DataSet GetData()
        {
            DataSet dsSections = new DataSet("sections");
            DataTable section = new DataTable("section");
            section.Columns.Add("id", typeof(string));
            section.Columns.Add("image", typeof(string));
            section.Columns.Add("name", typeof(string));
            section.Columns.Add("description", typeof(string));
            section.Columns.Add("taskname", typeof(string));
            section.Columns.Add("taskparameters", typeof(object));

            // The primary key on id lets Rows.Find look up clicked links, and it means the ids
            // must stay unique.
            section.PrimaryKey = new DataColumn[] { section.Columns["id"] };

            bool ManagementReportsEnabled = false;
            bool ClaimsProcessingEnabled = false;

            // If Section is not a PracticeController, both features stay false, which hides the
            // clearinghouse row.
            if (Section is PracticeController)
            {
                ManagementReportsEnabled = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.Reports);
                ClaimsProcessingEnabled = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.Claims);
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.EncounterList))
            {
                // Rows without a sixth value leave taskparameters empty, so the target task gets
                // no parameters.
                section.Rows.Add(new object[]
                {
                    "0",
                    "[[image[Practice.Claims.Images.encounters.gif]]]",
                    "Encounters",
                    LINK_DESCRIPTION_ENCOUNTERS,
                    "Encounter Browser"
                });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.ClaimList))
            {
                section.Rows.Add(new object[]
                {
                    "1",
                    "[[image[Practice.Claims.Images.claims.gif]]]",
                    "Claims",
                    LINK_DESCRIPTION_CLAIMS,
                    "Claim Browser",
                    new ClaimBrowserTaskParameters()
                });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.PaymentList))
            {
                section.Rows.Add(new object[]
                    {
                        "2",
                        "[[image[Practice.Claims.Images.payments.gif]]]",
                        "Payments",
                        LINK_DESCRIPTION_PAYMENTS,
                        "Payment Browser"
                    });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.RefundList))
            {
                section.Rows.Add(new object[]
                    {
                        "3",
                        "[[image[Practice.Claims.Images.refunds.gif]]]",
                        "Refunds",
                        LINK_DESCRIPTION_REFUNDS,
                        "Refund Browser"
                    });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.ManagePracticeCapitatedAccount))
            {
                section.Rows.Add(new object[]
                    {
                        "4",
                        "[[image[Practice.Claims.Images.refunds.gif]]]",
                        "Capitated Accounts",
                        LINK_DESCRIPTION_CAPITATED_ACCOUNTS,
                        "Capitated Account Browser"
                    });
            }


            // The clearinghouse row needs sending to be active, the response-list permission, and
            // either the Reports or the Claims feature.
            if ((_eStatementsSendEnabled || _eClaimsSendEnabled)
                && SystemSettingsController.HasPermission(SecurityPermission.PatientClearinghouseResponseList)
                && (ManagementReportsEnabled || ClaimsProcessingEnabled))

            {
                // The report browser receives the practice id and the Total query area.
                GeneralParameters p = new GeneralParameters();
                p.Add("PracticeID", _practiceId);
                p.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.Total);
                section.Rows.Add(new object[]
                    {
                        "5",
                        "[[image[Practice.Claims.Images.reports.gif]]]",
                        "Clearinghouse Reports",
                        LINK_DESCRIPTION_CLEARINGHOUSE_REPORTS,
                        "Practice Clearinghouse Report Browser",
                        p
                    });
            }


            dsSections.Tables.Add(section);

            return dsSections;
        }

        #region SPs
        private DataSet FetchPracticeData()
        {
            // Starting with an empty DataSet means callers get an empty set, never null, when the
            // fetch fails.
            DataSet ds = new DataSet();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPracticeBroker brokerPractice = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse response = brokerPractice.GetPracticeAbridgedDetail(_practiceId);
                if (response.Success)
                {
                    ds = response.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response, ErrorMessages.PracticeFetchFailed, false);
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

            return ds;
        }
        #endregion
    }
}
