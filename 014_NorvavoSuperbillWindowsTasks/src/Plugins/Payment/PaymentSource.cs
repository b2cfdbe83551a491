namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    /// <summary>
    /// Insurance is the zero value and so the default source.
    /// </summary>
    public enum PaymentSource
    {
        Insurance,
        Other
    }
}
