namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    public class ProcedureCodeCategoryDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
    }
}
