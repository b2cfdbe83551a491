namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// The first line of the message shown when a broker call of a task is refused; the server's
    /// reason follows it.
    /// </summary>
    public static class ErrorMessages
    {
        public const string PracticeFetchFailed = "The practice's records could not be read.";
        public const string PracticePrintingWizardFailed = "The claims to print could not be counted.";
        public const string PracticePrintingWizardClaimAccessFailed = "The claims could not be gathered for printing.";
        public const string PracticePrintingWizardStoreFailed = "The claims could not be put back as not printed.";
        public const string PracticePrintingConfirmFailed = "The printed claims could not be confirmed.";
    }
}
