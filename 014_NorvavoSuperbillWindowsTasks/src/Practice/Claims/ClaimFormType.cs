namespace OCF.Enumerations.ClaimForm
{
    /// <summary>
    /// The paper claim forms a claim type names, by printing form id (the ids the printing form
    /// controller maps its background variants to).
    /// </summary>
    public enum ClaimFormType
    {
        /// <summary>
        /// The CMS-1500 (02/12) form, printed on pre-printed paper: never with the background.
        /// </summary>
        CMS_V0212 = 26
    }
}

namespace Norvavo.Superbill.DataAccess.Accessors.Enums
{
    using OCF.Enumerations.ClaimForm;

    /// <summary>
    /// The claim types the print wizard's claim type list offers, by printing form id.
    /// </summary>
    public enum eClaimType
    {
        HardcopyCMS = ClaimFormType.CMS_V0212
    }
}
