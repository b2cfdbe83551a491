using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Find bar of the procedure selector, with the encounter form and category lists that narrow
    /// the procedures offered.
    /// </summary>
    public class ProcedureFindControl : PracticeFindControl
    {
        public ComboBox EncounterTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        public ComboBox Category = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };

        public ProcedureFindControl()
        {
            InsertBeforeButtons(EncounterTemplate, Category);
        }
    }
}
