/*
 * Holds what one report print needs: which report to print (config ID, partition ID and path), its
 * parameter list, and the printer settings. All of these are set through the constructor and can
 * be replaced through plain properties.
 */
using System.Collections;
using System.Drawing.Printing;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting
{
    public class PrintJob
    {
        private PrinterSettings _settings;
        private int _reportConfigID;
        private int _reportPartitionID;
        private string _reportPath;
        /// <summary>
        /// The list reference is stored as given, not copied, so later changes to the caller's list
        /// show through this job.
        /// </summary>
        private ArrayList _parameters;

        #region Properties
        
        public PrinterSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public int ReportConfigID
        {
            get { return _reportConfigID; }
            set { _reportConfigID = value; }
        }

        public int ReportPartitionID
        {
            get { return _reportPartitionID; }
            set { _reportPartitionID = value; }
        }

        public string ReportPath
        {
            get { return _reportPath; }
            set { _reportPath = value; }
        }

        public ArrayList Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        #endregion

        /// <summary>
        /// No argument is checked, so null parameters or settings are stored as null.
        /// </summary>
        public PrintJob(int reportConfigID, int reportPartitionID, string reportPath, ArrayList parameters, PrinterSettings settings)
        {
            _reportConfigID = reportConfigID;
            _reportPartitionID = reportPartitionID;
            _reportPath = reportPath;
            _parameters = parameters;
            _settings = settings;
        }
    }
}
