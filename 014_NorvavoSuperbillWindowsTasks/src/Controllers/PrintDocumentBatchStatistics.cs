using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Used to pass statistical data about a print document batch in an audit record
    /// </summary>
    public struct PrintDocumentBatchStatistics
    {
        /// <summary>
        /// Plain fields, so a default instance has DateTime.MinValue times, zero counts and a null
        /// ExcludedDocuments list.
        /// </summary>
        public DateTime StartPrinting;

        public DateTime EndPrinting;

        public int TotalForms;

        public int TotalFormsPrinted;

        /// <summary>
        /// List of document IDs excluded from printing.  Typically due to SVGY rendering errors
        /// </summary>
        public List<int> ExcludedDocuments;

        public PrintDocumentBatchStatistics(DateTime startPrinting, DateTime endPrinting, int totalForms, int totalFormsPrinted, List<int> documentsToExclude)
        {
            StartPrinting = startPrinting;
            EndPrinting = endPrinting;
            TotalForms = totalForms;
            TotalFormsPrinted = totalFormsPrinted;
            // The caller's list is stored as given, so later changes to that list show here too.
            ExcludedDocuments = documentsToExclude;
        }

    }
}
