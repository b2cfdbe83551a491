using System;
using System.Data;
using System.Web;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Shows the print image of one patient statement, with Print and Close buttons. Print is
    /// offered only when the data holds a statement.
    /// </summary>
    public class PatientStatementDetailControl : TemplateFormControl
    {
        private const string _patientStatementTable = "PatientStatement";

        private readonly GenericHtmlControl _html = new GenericHtmlControl { Dock = DockStyle.Fill };
        private readonly Button _print = new Button { Text = "&Print", Enabled = false };

        public event EventHandler Print;
        public event EventHandler Cancel;

        public PatientStatementDetailControl()
        {
            AddControl(_html);

            _print.Click += (s, e) => { if (Print != null) Print(this, EventArgs.Empty); };
            AddButton(_print);

            var close = new Button { Text = "&Close" };
            close.Click += (s, e) => { if (Cancel != null) Cancel(this, EventArgs.Empty); };
            AddButton(close);
        }

        public GenericHtmlControl HtmlFileContents
        {
            get { return _html; }
        }

        /// <summary>
        /// Shows the FileContents of the first PatientStatement row as preformatted text.
        /// </summary>
        public DataSet Data
        {
            set
            {
                DataTable table = value == null ? null : value.Tables[_patientStatementTable];
                bool hasStatement = table != null && table.Rows.Count > 0;
                _print.Enabled = hasStatement;
                string text = hasStatement ? Convert.ToString(table.Rows[0]["FileContents"]) : "Patient Statement not available";
                _html.RenderHtml(string.Format("<pre style=\"font-size: 9pt;\">{0}</pre>", HttpUtility.HtmlEncode(text)));
            }
        }
    }
}
