/*
 * Two string constants: a fixed page address, and a relative summary-page path whose {0}
 * placeholder takes one encounter value.
 */
namespace Norvavo.Superbill.Windows.Tasks
{
    internal class ICDDiagnosisSummary
    {

        public  const string ICD_WEBSITE_LOGIN_FORMAT = "http://www.vendor.example/blog/2014/04/icd-10-crosswalk-now-available/";
        public const string ICD_CODE_CONVERSION_SUMMARYPAGE_FORMAT = "/icd-converter-ui/#/converter/summary/encounter/{0}";
    }
}
