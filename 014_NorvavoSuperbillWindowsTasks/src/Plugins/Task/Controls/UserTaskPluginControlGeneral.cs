namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    public class UserTaskPluginControlGeneral : System.Windows.Forms.UserControl
    {
    }
}
