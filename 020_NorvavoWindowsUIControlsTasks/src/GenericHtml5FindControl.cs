using System;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// A Generic Find Control To Be Used With Chromium Browser
    /// </summary>
    public partial class GenericHtml5FindControl : Form
    {
        /// <summary>
        /// Raised on every text edit, option change, Enter and button press. TextToSearch may be
        /// empty.
        /// </summary>
        public event EventHandler<SearchOptions> Search;
        /// <summary>
        /// Raised only when the form becomes hidden.
        /// </summary>
        public event EventHandler CloseWindow;

        public GenericHtml5FindControl()
        {
            InitializeComponent();
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            ExecuteSearch(false);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            ExecuteSearch(true);
        }

        private void GenericHtml5FindControl_KeyDown(object sender, KeyEventArgs e)
        {
            //escape key not handled on buttons, have to press enter to cause that event to fire for the buttons
            //but we want escape key to work when focus is in on buttons
            if (Visible)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Hide();
                }
            }
        }

        private void GenericHtml5FindControl_Load(object sender, EventArgs e)
        {
            // Label keeps its Alt+F mnemonic but is skipped when tabbing.
            findLabel.TabStop = false;
            searchCriteriaTextBox.Focus();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void GenericHtml5FindControl_VisibleChanged(object sender, EventArgs e)
        {
            // When hidden, let listeners know so that the owner can close this form
            // and the memory used by the browser forms can be reclaimed.

            // Otherwise, check if there is a search to be done
            if (Visible == false && CloseWindow != null)
            {
                CloseWindow(this, EventArgs.Empty);

                return;
            }

            searchCriteriaTextBox.Focus();
            // Becoming visible repeats a forward search for the text already typed.
            ExecuteSearch(true);
        }

        private void ExecuteSearch(bool searchForward)
        {
            // A new options object is built per search, so handlers may keep it.
            var opts = new SearchOptions() { MatchCase = matchCaseCheckBox.Checked, TextToSearch = searchCriteriaTextBox.Text, SearchForward = searchForward };

            if (Search != null)
            {
                Search(this, opts);
            } 
        }


        private void searchCriteriaTextBox_TextChanged(object sender, EventArgs e)
        {
            ExecuteSearch(true);
        }

        private void matchCaseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ExecuteSearch(true);
        }

        private void searchCriteriaTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //escape key not reported by the OnKeyDown of the textbox, so this handler
            //only picks up the enter key; escape is handled in PreviewKeyDown

            if (Visible)
            {
                if (e.KeyCode == Keys.Return)
                {
                    ExecuteSearch(true);
                }
            }
        }

        private void searchCriteriaTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Handling the special case of the Escape button.  By default
            // a textbox does not trigger a keydown event, escape is always treated specially
            // someplace along the chain.  We want escape to hide the window.

            if (Visible)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Hide();
                }
            }
        }

        private void matchCaseCheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes child key presses to the form's KeyDown, so Escape hides the form from the
            // checkbox and buttons too.
            OnKeyDown(e);
        }

        private void previousButton_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void nextButton_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }
    }
}
