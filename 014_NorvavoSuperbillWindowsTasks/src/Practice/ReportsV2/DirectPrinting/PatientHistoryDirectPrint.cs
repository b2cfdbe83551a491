/*
 * Prints a patient history report directly. It builds a fresh parameter table from the inherited
 * report parameters plus the patient name given at construction, then hands the table to the base
 * Print overload with the report's config ID, partition ID and path.
 */
using System.Collections;
using Leadtools;
using Norvavo.Superbill.BrokerServer.Facade;
using System.Drawing.Printing;
using System.Xml.XPath;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting
{
    class PatientHistoryDirectPrint : BaseReportDirectPrint
    {
        private int _practiceID;
        private string _patientName;

        const string _ReportParameterPatientName = "PatientName";

        public PatientHistoryDirectPrint(int practiceID, string patientName, string reportName, int reportId)
            : base(practiceID, reportName, reportId)
        {
            _practiceID = practiceID;
            _patientName = patientName;
            this.ShowFooter = true;
        }

        public override void Print()
        {
            System.Collections.Hashtable parameters = new System.Collections.Hashtable();

            // Copying into a new table keeps the extra entries added below out of ReportParameters
            // itself.
            foreach (string key in ReportParameters.Keys)
            {
                parameters.Add(key, ReportParameters[key]);
            }

            AddAdditionalReportOnlyParameters(parameters);

            Print(this.ReportConfigID, this.ReportPartitionID, this.ReportPath, parameters);
        }

        protected override void AddAdditionalReportOnlyParameters(Hashtable parameters)
        {
            base.AddAdditionalReportOnlyParameters(parameters);

            // Hashtable.Add throws ArgumentException on a duplicate key, so this throws if the
            // copied parameters or the base call already put a PatientName entry in the table.
            parameters.Add(_ReportParameterPatientName, _patientName);
        }
    }
}
