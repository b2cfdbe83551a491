/*
 * Builds a task that cannot be closed by the user, shows the user's practices as an HTML page, and
 * reports which practice they pick. The constructor takes the practice DataSet passed in, or
 * queries the practice broker for the username when that is null. It serializes the data to XML
 * and renders it through an XSLT loaded from an embedded resource. Clicking a "practice:" link is
 * parsed into a numeric id and a task name, raised through PracticeStartRequested, and then the
 * task closes itself. If no data can be obtained, the constructor returns before rendering or
 * wiring the click handler.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.General
{
    #region Namespaces
    using System;
    using System.Data;
    using System.Reflection;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Extensions;
    using Norvavo.Windows;
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.UI.Controls.Tasks;

    #endregion Namespaces

    [TaskName("MedicalOffice Home")]
    public class MedicalOfficeHomeTask : GenericTaskController
    {
        #region Declarations
        private DataSet _practiceSelectionData;

        private string _username = "";

        private IHtmlControl _htmlControl = null;

        #endregion Variables

        #region Events

        public event PracticeStartRequestedHandler PracticeStartRequested;

        public override string Title
        {
            get
            {
                return "Select Practice to Open";
            }
        }

        #endregion Events



        public MedicalOfficeHomeTask(string username, DataSet practiceSelectionData)
        {
            // The only Close call in this class follows a handled practice link.
            SetCloseable(false);

            _username = username;
            _practiceSelectionData = practiceSelectionData;


            // create control first as IHTML instance
            _htmlControl = CompatibleHtml5Control.NewInstance(Norvavo.Superbill.Windows.Tasks.Controllers.CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));

            // save instance of controll as Control.
            _control = (Control)_htmlControl;

            XmlDocument transformDocument = LoadDocumentFromResource(GetType(), "SelectPracticeDashboard.xslt");
            if (transformDocument != null)
            {
                // Now transform data and create HTML output.
                XmlDocument htmlDataDocument = new XmlDocument();
                // Stored in the data field. A null result, from a broker failure or an exception,
                // skips the transform, the rendering and the click registration.
                data = GetPracticeSummaryData();

                if (data == null)
                {
                    return;
                }

                // GetXml serializes the DataSet's tables into the XML document the XSLT takes as
                // input.
                htmlDataDocument.LoadXml(data.GetXml());
                _htmlControl.TransformSource = transformDocument;
                _htmlControl.TransformData = htmlDataDocument;


                // Both transform inputs are assigned above before rendering.
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());

                // Register callback
                _htmlControl.LinkClicked += HTML_LinkClicked;
            }
        }


        /// <summary>
        /// Disposes the HTML control when the task is finalized, but only if it was created.
        /// </summary>
        ~MedicalOfficeHomeTask()
        {
            if (null != _htmlControl)
            {
                _htmlControl.Dispose();
            }
        }

        #region Private Methods

        /// <summary>
        /// Looks in the calling assembly for a resource named "&lt;type
        /// namespace&gt;.Data.&lt;name&gt;". Here that gives
        /// "Norvavo.Superbill.Windows.Tasks.MedicalOffice.General.Data.SelectPracticeDashboard.xslt".
        /// </summary>
        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetCallingAssembly();

            XmlTextReader textReader = new XmlTextReader(thisExe.GetManifestResourceStream(type.Namespace + ".Data." + name));
            XmlDocument document = new XmlDocument();
            document.Load(textReader);
            return document;
        }

        /// <summary>
        /// Holds the practice data the page was rendered from. Only the constructor sets it.
        /// </summary>
        private DataSet data;

        /// <summary>
        /// Called when a practice link is clicked.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="taskName"></param>
        private void OnPracticeStart(int id, string taskName)
        {
            // With no subscriber the selection is dropped, yet HTML_LinkClicked still closes the
            // task.
            if (PracticeStartRequested != null)
            {
                // give the impression we launched quickly
                Cursor.Current = Cursors.WaitCursor;


                // notify host-application practice has been selected
                PracticeStartRequested(id, taskName, null);

            }
        }

        /// <summary>
        /// Handles HTML link tapped from the home page
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        private bool HTML_LinkClicked(string link)
        {
            if (link.StartsWith("practice:"))
            {
                Uri uri = new Uri(link);
                string host = uri.Host;
                int practiceID = int.Parse(host);
                string taskName = HttpUtility.UrlDecode(uri.AbsolutePath.TrimStart(new char[] { '/' }));
                OnPracticeStart(practiceID, taskName);
                Close();
                return true;
            }
            // Any other link is reported as not handled here.
            return false;
        }

        private DataSet GetPracticeSummaryData()
        {
            // getting practice summary information
            DataSet result = null;

            try
            {
                // Data supplied to the constructor takes precedence, so the broker is queried only
                // when none was given.
                if (_practiceSelectionData != null)
                {
                    return _practiceSelectionData;
                }

                else
                {
                    IPracticeBroker staffPracticeBroker = BrokerFactory.GetPracticeBroker();
                    QueryServiceResponse summaryResult = staffPracticeBroker.GetPracticeSummary(_username);
                    // A failed response is passed to the error handler, and the method returns
                    // null.
                    if (!(summaryResult.Success == true))
                    {
                        ExceptionHandler.HandleServiceResponseError(summaryResult, "", false);
                        return null;
                    }
                    return summaryResult.Data;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the broker call are handled here, and the method falls through
                // to the final return.
                Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleException(e);
            }
            // result is never assigned, so this path always returns null.
            return result;
        }
        #endregion
    }
}
