/*
 * Collects a date range and an insurance company for a claims export and shows the export's
 * progress. The control has no export logic of its own. Its buttons and insurance field call
 * methods on the task, and the task updates the screen back through the public methods here. Those
 * methods switch the inputs off, show a spinner or a progress bar with a count, and mark errors or
 * warnings. The _running flag is set by DisableInput and cleared by HideSpinner, and it decides
 * whether Cancel stops the export or closes the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Screen of Bulk837ExportTask: the date range and insurance company of the claims to export,
    /// and the progress of the export. The buttons call the task, which calls back the methods
    /// below.
    /// </summary>
    public class Bulk837ExportControl : TemplateFormControl
    {
        private readonly Bulk837ExportTask _task;
        private readonly DatePicker _startDate = new DatePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        private readonly DatePicker _endDate = new DatePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        private readonly LinkEditDeletable _insurance = new LinkEditDeletable { Width = 250 };
        private readonly Button _insuranceButton = new Button { Text = "...", Width = 30 };
        private readonly ProgressBar _progress = new ProgressBar { Width = 400, Visible = false };
        private readonly Label _progressLabel = new Label { AutoSize = true, Visible = false };
        private readonly Label _spinner = new Label { Text = "Exporting claims...", AutoSize = true, Visible = false };
        private readonly Label _error = new Label { AutoSize = true, ForeColor = Color.Red, Visible = false };
        private readonly Button _export = new Button { Text = "&Export", AutoSize = true };
        /// <summary>
        /// True from DisableInput until HideSpinner; the Cancel handler reads it to choose between
        /// cancelling the export and closing.
        /// </summary>
        private bool _running;

        public Bulk837ExportControl(Bulk837ExportTask task)
        {
            _task = task;
            // The default range runs from one month back to today; opened on 15 March, it runs
            // from 15 February to 15 March.
            _startDate.Value = DateTime.Today.AddMonths(-1);
            _endDate.Value = DateTime.Today;
            _insurance.Text = "All Insurance Companies";

            var table = new FieldTable();
            table.Add("From:", _startDate);
            table.Add("To:", _endDate);
            table.Add("Insurance company:", _insurance, _insuranceButton);
            // The error, progress and spinner rows span the whole table and start hidden; the
            // methods below make them visible.
            table.AddWide(_error);
            table.AddWide(_progress);
            table.AddWide(_progressLabel);
            table.AddWide(_spinner);
            AddControl(table);

            _insuranceButton.Click += (s, e) => _task.DisplayInsuranceSelectTask();
            _insurance.DoubleClicked += (s, e) => _task.DisplayInsuranceDetailTask();
            _insurance.DeleteEvent += (s, e) => _task.ClearInsurance();
            // Export calls the task directly; this control runs no check of its own first.
            _export.Click += (s, e) => _task.ExportClaimsAsync();
            var cancel = new Button { Text = "&Cancel", AutoSize = true };
            cancel.Click += (s, e) =>
            {
                // While an export runs, Cancel asks the task to cancel it; otherwise it closes the
                // task.
                if (_running)
                    _task.CancelExportClaimsAsync();
                else
                    _task.Close();
            };
            AddButton(_export);
            AddButton(cancel);
        }

        public DateTime StartDate
        {
            // The time of day is dropped, so the range starts at midnight of the chosen day.
            get { return _startDate.Value.Date; }
        }

        /// <summary>
        /// The end of the last day of the range.
        /// </summary>
        public DateTime EndDate
        {
            // Takes the next midnight minus one second: an end of 5 March gives 5 March 23:59:59,
            // so the whole last day is inside the range.
            get { return _endDate.Value.Date.AddDays(1).AddSeconds(-1); }
        }

        public void SetInsurance(string name)
        {
            _insurance.Text = name;
        }

        /// <summary>
        /// The range must not run backwards; a message shows otherwise.
        /// </summary>
        public bool ValidateInput()
        {
            // Equal dates pass, because EndDate falls late on the same day; only a start day after
            // the end day fails.
            bool valid = StartDate <= EndDate;
            // A valid range also clears and hides any earlier message.
            _error.Text = valid ? string.Empty : "The start date must be on or before the end date.";
            _error.Visible = !valid;
            return valid;
        }

        public void DisableInput()
        {
            _running = true;
            // Cancel is left enabled so that it can still stop the running export.
            _startDate.Enabled = _endDate.Enabled = _insurance.Enabled = _insuranceButton.Enabled = _export.Enabled = false;
        }

        public void ShowProgressBarAndLabel()
        {
            _progress.Visible = _progressLabel.Visible = true;
        }

        public void ShowSpinner()
        {
            _spinner.Visible = true;
        }

        public void HideSpinner()
        {
            _spinner.Visible = false;
            // Clears the running flag, so Cancel goes back to closing the task.
            _running = false;
        }

        public void SetProgressBarMaximum(int maximum)
        {
            _progress.Maximum = maximum;
            // Each new maximum starts the bar empty.
            _progress.Value = 0;
        }

        /// <summary>
        /// Shows the number of claims done so far.
        /// </summary>
        public void SetProgressBarAndLabelValue(int value)
        {
            // The bar is clamped because ProgressBar throws on a value above its Maximum, but the
            // label shows the raw count; a value of 105 against 100 reads "105 of 100 claims".
            _progress.Value = Math.Min(value, _progress.Maximum);
            _progressLabel.Text = string.Format("{0} of {1} claims", value, _progress.Maximum);
        }

        /// <summary>
        /// Takes one of the task's STATE_ values; an error is also written below the bar.
        /// </summary>
        public void SetProgressBarState(int state)
        {
            // Error gives red, warning gives Goldenrod, and any other value gives green.
            _progress.ForeColor = state == Bulk837ExportTask.STATE_ERROR_RED ? Color.Red
                : state == Bulk837ExportTask.STATE_WARNING_YELLOW ? Color.Goldenrod : Color.Green;
            // On error the count text is replaced by the message; a later
            // SetProgressBarAndLabelValue call writes over it again.
            if (state == Bulk837ExportTask.STATE_ERROR_RED)
                _progressLabel.Text = "The export stopped because of an error.";
        }
    }
}
