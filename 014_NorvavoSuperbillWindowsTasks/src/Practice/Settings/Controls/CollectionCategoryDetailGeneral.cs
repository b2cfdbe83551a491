/*
 * Stacks the collection category editors in one captioned field table, in the order they are
 * added. The fields are public, and nothing here loads, validates or saves them.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Editors that CollectionCategoryDetailControl binds to one collection category row; the
    /// default flag is shown read-only as Yes or No.
    /// </summary>
    public class CollectionCategoryDetailGeneral : UserControl
    {
        /// <summary>
        /// MaxLength limits only what the user types or pastes. Text assigned from code is not cut
        /// to 128 characters.
        /// </summary>
        public TextBox CollectionCategoryName = new TextBox { MaxLength = 128 };
        public TextBox Description = new TextBox { MaxLength = 256 };
        public Label LabelDefaultYesNo = new Label { AutoSize = true };
        public CheckBox CheckBoxSendStatement = new CheckBox { Text = "Send statements to patients in this category", AutoSize = true };
        /// <summary>
        /// The dunning message, alert message and notes all get their multi-line boxes from
        /// FieldTable.Notes(), so all three look alike.
        /// </summary>
        public TextBox CollectionCategoryDunningMessages = FieldTable.Notes();
        /// <summary>
        /// The alert check and its message are separate rows. Nothing here disables the message box
        /// while the check is clear.
        /// </summary>
        public CheckBox ShowAutomaticAlertCheckbox = new CheckBox { Text = "Show an alert for patients in this category", AutoSize = true };
        public TextBox AlertMessageTextbox = FieldTable.Notes();
        public TextBox CollectionCategoryNotes = FieldTable.Notes();

        public CollectionCategoryDetailGeneral()
        {
            var table = new FieldTable();
            table.Add("Name:", CollectionCategoryName);
            table.Add("Description:", Description);
            table.Add("Default:", LabelDefaultYesNo);
            table.Add("Statements:", CheckBoxSendStatement);
            table.Add("Dunning message:", CollectionCategoryDunningMessages);
            table.Add("Alert:", ShowAutomaticAlertCheckbox);
            table.Add("Alert message:", AlertMessageTextbox);
            table.Add("Notes:", CollectionCategoryNotes);
            Controls.Add(table);
        }
    }
}
