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
        Canada,

        /// <summary>
        /// The United States of America, under each name the forms use for it.
        /// </summary>
        UnitedStates,
        US = UnitedStates,
        USA = UnitedStates
    }

}
