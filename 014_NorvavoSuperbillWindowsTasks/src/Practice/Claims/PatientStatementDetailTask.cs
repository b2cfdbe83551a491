/*
 * Shows a read-only view of one patient statement for a bill. The constructor fetches the
 * statement data set from the claim broker, turns each row's FileContents into printable text,
 * binds the data to the detail control and titles the task from the patient name. Rows with
 * format-1 structured XML are rendered through an embedded XSL stylesheet. Other format versions
 * are shown raw under a header line, and rows without structured data keep their text with line
 * endings converted. Cancel or Escape closes the task, and Print is wired only when a row exists.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Data.SqlClient;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [TaskName("Patient Statement Detail")]
    [SoftwareFeatureRestriction(SoftwareFeature.BillingService)]
    public class PatientStatementDetailTask : GenericTaskController
    {
        const string _patientStatementTable = "PatientStatement";
        const string _XSL_RESOURCE_NAME = "Norvavo.Superbill.Windows.Tasks.Practice.Claims.Data.StatementClient_xml-dat.xsl";

        PatientStatementDetailControl _detail;

        DataSet _patientStatementData;
        private int _practiceID = -1;
        private int _billID = -1;
        BindingContext _bindingContext;

        CurrencyManager _patientStatementBM;

        public PatientStatementDetailTask(int practiceID, int billID)
        {
            this._practiceID = practiceID;
            this._billID = billID;
            // The data must be fetched before binding, because the currency manager below is keyed
            // on this table's DefaultView.
            _patientStatementData = FetchPatientStatementData(billID);
            _bindingContext = new BindingContext();
            // The currency manager comes from the same binding context that is assigned to the
            // control, so the task and the control share one row position.
            _patientStatementBM = (CurrencyManager)_bindingContext[_patientStatementData.Tables[_patientStatementTable].DefaultView];

            _control = _detail = new PatientStatementDetailControl();
            _detail.BindingContext = _bindingContext;
            _detail.Dock = DockStyle.Fill;

            _detail.Data = _patientStatementData;

            _detail.Cancel += new EventHandler(Event_Cancel);
            // With no rows, no Print handler is attached here, so printing an empty statement does
            // nothing.
            if (_patientStatementData.Tables[_patientStatementTable].Rows.Count > 0)
            {
                _detail.Print += new EventHandler(Detail_Print);
            }
            _detail.HtmlFileContents.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlFileContents_PreviewKeyDown);

            SetTitle(GenerateTitle(_patientStatementData));
        }

        void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        private void Detail_Print(object sender, EventArgs e)
        {
            try
            {
                _detail.HtmlFileContents.Print();
            }
            catch (Exception ex)
            {
                // A print failure is reported to the user instead of being thrown out of the event
                // handler.
                ExceptionHandler.HandleException("Sorry, the system could not reach your printer. Please contact your network administrator.", ex);
            }

        }

        private void HtmlFileContents_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }



        string GenerateTitle(DataSet data)
        {
            string title = "Patient Statement not available";
            // With an empty table the default title is kept, for example after a failed fetch.
            if (data.Tables[_patientStatementTable].Rows.Count > 0)
                title = "Patient Statement - " + data.Tables[_patientStatementTable].Rows[0]["DisplayPatientName"];

            return title;
        }

        private DataSet FetchPatientStatementData(int billID)
        {
            DataSet data = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IClaimBroker broker = BrokerFactory.GetClaimBroker();
                var queryResult = broker.GetPatientStatementDetail(billID);
                if (!queryResult.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(queryResult, "", false);
                    // Returns the empty fallback so the constructor's table and row lookups still
                    // find the PatientStatement table.
                    return EmptyStatementData();
                }
                data = queryResult.Data;

                DataHelper.AddExpressionColumn(data.Tables[_patientStatementTable], "DisplayPatientName", typeof(string), DataHelper.ProperNameExpression);

                foreach (DataRow row in data.Tables[_patientStatementTable].Rows)
                {
                    // A row missing either the version or the structured XML keeps its stored
                    // text.
                    if ((row["FileDataFormatVersion"] is DBNull) || (row["FileData"] is DBNull))
                    {
                        String text = "" + row["FileContents"];
                        // Example: "a\nb" has no "\r\n", so it becomes "a\r\nb". Text that already
                        // contains any "\r\n" is left alone so endings are not doubled, and
                        // one-character text is skipped.
                        if ((text.Length > 1) && (text.IndexOf("\r\n") == -1))
                        {
                            row["FileContents"] = text.Replace("\n", "\r\n");
                        }
                    }
                    else
                    {
                        int format = (int)row["FileDataFormatVersion"];
                        string canonicalXml = (string)row["FileData"];

                        switch (format)
                        {
                            case 1:
                                row["FileContents"] = convertToPrintImageFormat1(canonicalXml);
                                break;
                            default:
                                // Example: version 2 gives "Format Version: 2", a blank line, then
                                // the XML with its line endings converted.
                                row["FileContents"] = "Format Version: " + format + "\r\n\r\n" + canonicalXml.Replace("\n", "\r\n");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception after the broker data was assigned returns that partly processed
                // data. An exception before the assignment leads to the empty fallback below.
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on every exit path, including the early return for a failed broker
                // response.
                Cursor.Current = Cursors.Default;
            }
            return data ?? EmptyStatementData();
        }

        private DataSet EmptyStatementData()
        {
            DataSet data = new DataSet();
            DataTable table = data.Tables.Add(_patientStatementTable);
            table.Columns.Add("DisplayPatientName", typeof(string));
            table.Columns.Add("FileContents", typeof(string));
            return data;
        }

        private string convertToPrintImageFormat1(string str)
        {
            MemoryStream ms = new MemoryStream();
            XmlDocument doc = new XmlDocument();
            // Wraps the statement fragment in one batch element that declares a single statement,
            // which gives the document a single root for LoadXml.
            doc.LoadXml(@"<batch batch-id=""0"" statement-count=""1"">" + str + "</batch>");

            XslCompiledTransform xForm = new XslCompiledTransform();
            // The stylesheet is read from the assembly's embedded resource and compiled again on
            // each call.
            xForm.Load(new XPathDocument(GetType().Assembly.GetManifestResourceStream(_XSL_RESOURCE_NAME)));

            xForm.Transform(doc, null, ms);

            ms.Seek(0, SeekOrigin.Begin);
            // GetBuffer can return more bytes than were written, so the stream Length limits what
            // is decoded as UTF-8.
            return Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length);
        }

    }

}
