/*
 * A Reprint button gated by a permission passed at construction and by a column named in the
 * setup. It is enabled only when the selected row has a value in that column.
 */
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryReprintClaimButton : PatientHistoryButton
    {
        private string _reprintClaimField;

        public string ReprintClaimField
        {
            get { return _reprintClaimField; }
            set { _reprintClaimField = value; }
        }

        public PatientHistoryReprintClaimButton(Button button, bool invisibleWhenDisabled, bool hasPermission)
            : base(button, invisibleWhenDisabled, hasPermission)
        {
        }

        public override void ParseSetup(XmlElement setup)
        {
            if (setup.HasAttribute("reprintField"))
            {
                ReprintClaimField = setup.GetAttribute("reprintField");
            }
            else
            {
                Enabled = false;
            }
        }

        public override void UpdateState(DataRowView currentRow)
        {
            // Unlike the base, visibility uses Enabled, which is false without the permission, so
            // a hide-when-disabled reprint button disappears for users who lack the permission.
            _button.Visible = (!_invisibleWhenDisabled || Enabled);
            if (Enabled)
            {
                // With no selected row, or DBNull in the reprint column, the button is disabled.
                if (currentRow != null && currentRow[ReprintClaimField] != System.DBNull.Value)
                {
                    _button.Enabled = true;
                }
                else
                {
                    _button.Enabled = false;
                }
            }
            else
            {
                _button.Enabled = false;
            }
        }
    }
}
