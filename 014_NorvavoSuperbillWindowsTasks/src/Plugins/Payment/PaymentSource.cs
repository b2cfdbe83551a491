namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    /// <summary>
    /// Insurance is the zero value and so the default source.
    /// </summary>
    public enum PaymentSource
    {
        Insurance,
        Other,
        /// <summary>
        /// The navigation plugin's name for Insurance: payments on encounters billed to a payer.
        /// </summary>
        Medical = Insurance
    }
}
