/*
 * Three places a popup can open: the embedded view, a new GenericHtml5 task, or the default
 * browser.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5
{
    public enum PopupBehaviourType
    {
        NavigateEmbedded,
        NavigateNewGenericHtml5Task,
        NavigateDefaultBrowser
    }
}
