using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A FindControl with a second row of two lists under the search box: "show" (_show, under the
    /// search text) and "limit by" (_limitBy, under the topic list). The owner names their labels
    /// and fills them; without a show selector the show list and its label stay hidden.
    /// </summary>
    public class FindControlTwo : FindControl
    {
        private const int SecondRowTop = 32;

        protected Label showLabel;
        protected AutoCompleteComboBox _show;
        protected Label limitByLabel;
        protected AutoCompleteComboBox _limitBy;

        public FindControlTwo(bool hasShowSelector)
        {
            mainPanel.SuspendLayout();
            showLabel = new Label();
            _show = new AutoCompleteComboBox();
            limitByLabel = new Label();
            _limitBy = new AutoCompleteComboBox();

            showLabel.Text = "Show:";
            showLabel.TextAlign = ContentAlignment.MiddleLeft;
            showLabel.Location = new Point(5, SecondRowTop);
            showLabel.Size = new Size(_lookFor.Left, 21);
            _show.DropDownStyle = ComboBoxStyle.DropDownList;
            _show.Location = new Point(_lookFor.Left + 5, SecondRowTop);
            _show.Size = new Size(_lookFor.Width, 21);
            _show.TabIndex = 4;

            limitByLabel.Text = "Limit by:";
            limitByLabel.TextAlign = ContentAlignment.MiddleLeft;
            limitByLabel.Location = new Point(_show.Right + 10, SecondRowTop);
            limitByLabel.Size = new Size(_searchIn.Left - _show.Right - 10, 21);
            _limitBy.DropDownStyle = ComboBoxStyle.DropDownList;
            _limitBy.Location = new Point(_searchIn.Left + 5, SecondRowTop);
            _limitBy.Size = new Size(_searchIn.Width, 21);
            _limitBy.TabIndex = 5;

            showLabel.Visible = _show.Visible = hasShowSelector;
            mainPanel.Controls.Add(showLabel);
            mainPanel.Controls.Add(_show);
            mainPanel.Controls.Add(limitByLabel);
            mainPanel.Controls.Add(_limitBy);
            mainPanel.Height = SecondRowTop + 28;
            Height = mainPanel.Bottom + 5;
            // The search rows fill the control inside its margin, below any panel an owner docks
            // at the top, at the height the owner gives.
            DockPadding.All = 5;
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.ResumeLayout(false);
        }
    }
}
