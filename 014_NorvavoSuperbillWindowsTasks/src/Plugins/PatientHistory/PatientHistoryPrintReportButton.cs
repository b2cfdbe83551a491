/*
 * A Print button that takes its report name from the reportName attribute and relies on the base
 * UpdateState for visibility and enabled state.
 */
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryPrintReportButton : PatientHistoryButton
    {
        private string _reportName;

        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        public PatientHistoryPrintReportButton(Button button, bool invisibleWhenDisabled)
            : base(button, invisibleWhenDisabled)
        {
        }

        public override void ParseSetup(XmlElement setup)
        {
            // Without reportName, the button is marked disabled and ReportName stays null.
            if (setup.HasAttribute("reportName"))
            {
                _reportName = setup.GetAttribute("reportName");
            }
            else
            {
                this.Enabled = false;
            }
        }
    }
}
