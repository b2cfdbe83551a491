namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Marks a browser task that is opened to pick a row: opening a row hands it back to the
    /// caller instead of opening its detail task.
    /// </summary>
    public interface ISelectorBrowser
    {
    }
}
