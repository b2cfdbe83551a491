/*
 * Data shapes for a saved report customization: ids, a timeframe, and a name-to-value table of
 * overrides built from CustomizationParameter entries.
 */
using Newtonsoft.Json;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public class ReportCustomization
    {
		public int ReportCustomizationId { get; set; }
		public int ReportId { get; set; }
		public Hashtable CustomizedParameters { get; set; }
        public string Timeframe { get; set; }
    }

    public class CustomizationParameter
    {
        public string ParameterName { get; set; }

        public object ParameterValue { get; set; }

        public string FriendlyName { get; set; }
    }
}
