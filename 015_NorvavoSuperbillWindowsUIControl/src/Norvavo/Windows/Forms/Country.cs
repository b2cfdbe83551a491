namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// Defines list of countries
    /// </summary>
    public enum Country
    {
        /// <summary>
        /// Country is not defined
        /// </summary>
        None = 0,

        /// <summary>
        /// Canada
        /// </summary>
        Canada
    }

}
