/*
 * Sets up a two-filter find control for diagnosis lookup in simple mode, relabels its two combo
 * boxes as Encounter Form and Category, and exposes them to the rest of the assembly as
 * EncounterTemplate and Category.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
  public class DiagnosisFindControl : FindControlTwo
  {
    internal AutoCompleteComboBox EncounterTemplate 
    {
      get { return _show; }
    }
    internal AutoCompleteComboBox Category
    {
      get { return _limitBy; }
    }

    public DiagnosisFindControl() : base(true)
    {
      mainPanel.SuspendLayout();
      this.SuspendLayout();

      this.SimpleMode = true;
      showLabel.Text = "Encounter Form:";
      limitByLabel.Text = "Category:";
      // Moving a box right by 40 and narrowing it by 40 keeps its right edge fixed: Left 100 and
      // Width 200 become 140 and 160, still ending at 300.
      int _gap = 40;
      _lookFor.Left += _gap;
      _lookFor.Width -= _gap;
      this._show.Left += _gap;
      this._show.Width -= _gap;

      mainPanel.ResumeLayout(true);
      this.ResumeLayout(true);
    }
  }
}
