/*
 * Drives a four-step printing wizard whose panels live in DocumentPrintingWizardGeneral, showing
 * one step at a time through ShowStep and exposing the user's page and post-print choices as
 * read-only properties. The control does no printing itself: its Print, Cancel and OK buttons only
 * raise events. The host moves through the steps with ShowStep and reports progress through the
 * two Update methods, and all three may be called from a worker thread. The page status list is
 * filled from PageStatusType the first time step 0 is shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// The document printing wizard over DocumentPrintingWizardGeneral's four steps: 0 which
    /// pages and what to print on them, 1 downloading, 2 printing, 3 did it print. Print raises
    /// OnStartPrintDocument; a handler that puts a message in the event's Data refuses it and the
    /// message shows.
    /// </summary>
    public class DocumentPrintingWizardControl : TemplateFormControl
    {
        private readonly DocumentPrintingWizardGeneral _general = new DocumentPrintingWizardGeneral();
        private readonly Label _message = new Label();
        private readonly Button _printButton = new Button();
        private readonly Button _cancelButton = new Button();
        private readonly Button _okButton = new Button();
        /// <summary>
        /// Stays -1 until ShowStep first accepts an index, so the host can tell that no step has
        /// been shown yet.
        /// </summary>
        private int _currentStepIndex = -1;

        public event EventHandler<EventArgs<string>> OnStartPrintDocument;
        public event EventHandler OnCancelPrintDocument;
        public event EventHandler OnConfirmPrintDocument;
        public event EventHandler OnStepChanged;

        public DocumentPrintingWizardControl()
        {
            _message.Dock = DockStyle.Top;
            _message.AutoSize = true;
            _message.ForeColor = System.Drawing.Color.Firebrick;
            _message.Visible = false;
            _general.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_general);
            _mainPanel.Controls.Add(_message);

            // Each option group starts with its first button checked, so PageRangeActive and
            // RepeatPrint start false and the status filter starts at 0.
            _general.PageRangeOption1.Checked = true;
            // The status list and the page box, which the designer starts disabled, take input
            // while their option is chosen.
            _general.PageRangeOption2.CheckedChanged += delegate { _general.PageStatusTypeFilterList.Enabled = _general.PageRangeOption2.Checked; };
            _general.PageRangeOption3.CheckedChanged += delegate { _general.PageRangeTextBox.Enabled = _general.PageRangeOption3.Checked; };
            _general.PostPrintOption1.Checked = true;

            _printButton.Text = "Print";
            _printButton.Click += Event_Print;
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += delegate { Raise(OnCancelPrintDocument); };
            _okButton.Text = "OK";
            _okButton.Click += delegate { Raise(OnConfirmPrintDocument); };
            AddButton(_printButton);
            AddButton(_okButton);
            AddButton(_cancelButton);
        }

        public int CurrentStepIndex
        {
            get { return _currentStepIndex; }
        }

        public bool MessageIsVisible
        {
            get { return _message.Visible; }
            set { _message.Visible = value; }
        }

        /// <summary>
        /// True when only the pages typed (PageRangeText) are printed.
        /// </summary>
        public bool PageRangeActive
        {
            get { return _general.PageRangeOption3.Checked; }
        }

        public string PageRangeText
        {
            get { return _general.PageRangeTextBox.Text; }
        }

        /// <summary>
        /// The page status printed alone, or 0 for pages of any status.
        /// </summary>
        public int SelectedPageStatusTypeFilterID
        {
            get
            {
                object value = _general.PageStatusTypeFilterList.SelectedValue;
                // Returns the list's value only while the status option is chosen and the value is
                // a boxed int; any other value, including null before the list loads, gives 0, the
                // same as no filter.
                return _general.PageRangeOption2.Checked && value is int ? (int)value : 0;
            }
        }

        public bool PrintPageMessage
        {
            get { return _general.PrintPageMessageCheckBox.Checked; }
        }

        public bool PrintPageStatus
        {
            get { return _general.PrintPageStatusCheckBox.Checked; }
        }

        /// <summary>
        /// True when the user says the pages did not all print, so they print again.
        /// </summary>
        public bool RepeatPrint
        {
            get { return _general.PostPrintOption2.Checked; }
        }

        /// <summary>
        /// Shows the step (0 to 3) with its buttons and raises OnStepChanged; safe from any thread.
        /// </summary>
        public void ShowStep(int stepIndex)
        {
            if (InvokeRequired)
            {
                // Invoke waits for the UI thread, so when ShowStep returns on a worker thread, the
                // step is shown and OnStepChanged has run; the progress methods use BeginInvoke
                // instead and return at once.
                Invoke(new Action<int>(ShowStep), stepIndex);
                return;
            }
            Panel[] steps = { _general.Step1Panel, _general.Step2Panel, _general.Step3Panel, _general.Step4Panel };
            // An index outside 0 to 3 is ignored: the step, the buttons and CurrentStepIndex stay
            // as they were, and OnStepChanged is not raised.
            if (stepIndex < 0 || stepIndex >= steps.Length) return;

            // If GetPageStatusTypes returns null, DataSource stays null and the next visit to step
            // 0 tries again.
            if (stepIndex == 0 && _general.PageStatusTypeFilterList.DataSource == null)
            {
                LoadPageStatusTypes();
            }
            steps[stepIndex].BringToFront();
            _currentStepIndex = stepIndex;
            // Print shows only on step 0, OK only on step 3, and Cancel on steps 0 to 2; at step
            // 1, for example, only Cancel shows.
            _printButton.Visible = stepIndex == 0;
            _okButton.Visible = stepIndex == 3;
            _cancelButton.Visible = stepIndex < 3;
            Raise(OnStepChanged);
        }

        public void UpdateDownloadProgress(string documentName, long progress, long total)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, long, long>(UpdateDownloadProgress), documentName, progress, total);
                return;
            }
            _general.DownloadStatusTopLabel.Text = string.Format("Downloading the document - {0}", documentName);
            _general.DownloadStatusBottomLabel.Text = string.Format("Downloading {0} of {1} ({2:0.00}%)", progress, total, Percent(progress, total));
            SetBar(_general.DownloadProgressBar, progress, total);
        }

        public void UpdatePrintingProgress(string documentName, int page, int pageCount)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, int, int>(UpdatePrintingProgress), documentName, page, pageCount);
                return;
            }
            // A page past the count is shown as the last page, so a call with page 12 of 10 reads
            // "10 of 10" at 100%.
            int shown = Math.Min(page, pageCount);
            _general.PrintingStatusTopLabel.Text = string.Format("Printing the document - {0}", documentName);
            _general.PrintingStatusBottomLabel.Text = string.Format("Printing Page {0} of {1} ({2:0.00}%)", shown, pageCount, Percent(shown, pageCount));
            SetBar(_general.PrintingProgressBar, shown, pageCount);
        }

        private void LoadPageStatusTypes()
        {
            DataView statuses = PageStatusType.GetPageStatusTypes();
            if (statuses == null) return;
            _general.PageStatusTypeFilterList.DisplayMember = PageStatusType.Name;
            _general.PageStatusTypeFilterList.ValueMember = PageStatusType.PageStatusTypeID;
            _general.PageStatusTypeFilterList.DataSource = statuses;
        }

        private void Event_Print(object sender, EventArgs e)
        {
            _message.Visible = false;
            // Data starts null, so no message shows unless a handler sets one; handlers share
            // these args, so a later handler can overwrite an earlier one's message.
            EventArgs<string> result = new EventArgs<string>(null);
            if (OnStartPrintDocument != null)
            {
                OnStartPrintDocument(this, result);
            }
            if (!string.IsNullOrEmpty(result.Data))
            {
                _message.Text = result.Data;
                _message.Visible = true;
            }
        }

        private static double Percent(long part, long total)
        {
            // A total of 0 or less gives 0 instead of dividing by zero; 3 of 8 gives 37.5.
            return total <= 0 ? 0 : 100.0 * part / total;
        }

        private static void SetBar(ProgressBar bar, long part, long total)
        {
            // The bar runs to 1000, so it moves in tenths of a percent: 3 of 8 sets 375. The value
            // is clamped to 0..1000, so a part above the total fills the bar without throwing.
            bar.Maximum = 1000;
            bar.Value = (int)Math.Max(0, Math.Min(1000, total <= 0 ? 0 : 1000 * part / total));
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
