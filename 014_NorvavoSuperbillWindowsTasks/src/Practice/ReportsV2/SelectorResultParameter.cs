/*
 * Holds SelectorTask, Field, ParameterName and Value as plain public strings, each null until
 * assigned.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public class SelectorResultParameter
    {
        public string SelectorTask;
        public string Field;
        public string ParameterName;
        public string Value;
    }
}
