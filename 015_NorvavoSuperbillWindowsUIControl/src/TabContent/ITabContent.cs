namespace Norvavo.Superbill.Windows.UI.Controls.TabContent
{
    /// <summary>
    /// Marks a control shown as the content of a tab page.
    /// </summary>
    public interface ITabContent
    {
    }
}
