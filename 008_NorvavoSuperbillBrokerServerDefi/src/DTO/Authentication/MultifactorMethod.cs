namespace Norvavo.Superbill
{
    /// <summary>
    ///     Multi factor authentication method information.
    /// </summary>
    public class MultifactorMethod
    {
        /// <summary>
        ///     The method.
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        ///     The val.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///     The screened val.
        /// </summary>
        public string ScreenedValue { get; set; }
    }
}
