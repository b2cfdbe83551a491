namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    /// <summary>
    /// The layout group the task screens use; it adds nothing to the layout group it is.
    /// </summary>
    public class LayoutControlGroup : DevExpress.XtraLayout.LayoutControlGroup
    {
    }
}
