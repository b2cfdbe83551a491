namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    public class UserTaskDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
    }
}
