/*
 * Callback that takes a source string and returns a string in its place.
 */
namespace Norvavo.Windows.UI.Controls.Tasks
{
    #region RenderFilterHandler
    public delegate string RenderFilterHandler(string source);
    #endregion
}
