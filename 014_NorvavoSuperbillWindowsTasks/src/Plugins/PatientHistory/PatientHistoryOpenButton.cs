/*
 * An Open button that needs two column names from its action setup, HyperlinkField and
 * HyperlinkIDField. It is enabled only when a grid row is selected and both of those columns hold
 * values.
 */
using System.Data;
using System.Windows.Forms;
using System.Xml;


namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryOpenButton : PatientHistoryButton
    {
        /// <summary>
        /// Column names looked up in the current row; only ParseSetup or the properties set them.
        /// </summary>
        private string _hyperlinkField;
        private string _hyperlinkIDField;

        #region Public Interface

        public string HyperlinkField
        {
            get { return _hyperlinkField; }
            set { _hyperlinkField = value; }
        }

        public string HyperlinkIDField
        {
            get { return _hyperlinkIDField; }
            set { _hyperlinkIDField = value; }
        }

        public PatientHistoryOpenButton(Button button, bool invisibleWhenDisabled) : base(button, invisibleWhenDisabled)
        {
        }

        /// <summary>
        /// A missing hyperlinkField or hyperlinkIDField attribute sets Enabled to false; when both
        /// are present, Enabled is left as it was.
        /// </summary>
        public override void ParseSetup(XmlElement setup)
        {
            if (setup.HasAttribute("hyperlinkField"))
            {
                this.HyperlinkField = setup.GetAttribute("hyperlinkField");
            }
            else
            {
                this.Enabled = false;
            }

            if (setup.HasAttribute("hyperlinkIDField"))
            {
                this.HyperlinkIDField = setup.GetAttribute("hyperlinkIDField");
            }
            else
            {
                this.Enabled = false;
            }
        }

        public override void UpdateState(DataRowView currentRow)
        {
            // Uses Enabled, which includes the permission, for visibility. PatientHistoryView
            // builds this button with invisibleWhenDisabled false, so there it stays visible.
            _button.Visible = (!_invisibleWhenDisabled || this.Enabled);
            if (this.Enabled)
            {
                if (currentRow == null)
                {
                    _button.Enabled = false;
                }
                else
                {
                    // Example: a row with a value in the hyperlink column but DBNull in the ID
                    // column leaves the button disabled.
                    if (currentRow[this.HyperlinkField] != System.DBNull.Value && currentRow[this.HyperlinkIDField] != System.DBNull.Value)
                    {
                        _button.Enabled = true;
                    }
                    else
                    {
                        _button.Enabled = false;
                    }
                }
            }
            else
            {
                _button.Enabled = false;
            }
        }

        #endregion Public Interface

        #region Private Interface

        #endregion Private Interface
    }
}
