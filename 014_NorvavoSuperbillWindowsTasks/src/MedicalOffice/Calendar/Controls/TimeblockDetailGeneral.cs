/*
 * Builds the form for one timeblock's general details as a column of captioned rows. Two panels
 * share one slot: NoRecurrencePanel holds the start and end pickers, and RecurrencePanel holds
 * only a recurrence description and is created hidden. The rule checkboxes and the limit list sit
 * together in TimeblockRulesControlsPanel, so they can be shown or disabled as a group. Every
 * control is a public readonly field, so the reference is fixed at construction while other code
 * fills and reads its contents. The constructor only lays out controls and sets captions; it wires
 * no events.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// A timeblock's name, colour, times (or its recurrence, when it recurs), notes and rules
    /// (do not schedule, overbooking, appointment limit, explanation of a refusal).
    /// </summary>
    public class TimeblockDetailGeneral : UserControl
    {
        public readonly ComboBox TimeblockNameComboBox = new ComboBox();
        public readonly Label ColorSwatch = new Label();
        public readonly Button ColorCodeButton = new Button();
        public readonly TextBox TimeblockDescTextBox = new TextBox();
        public readonly Panel NoRecurrencePanel = new Panel();
        public readonly DatePicker StartDatePicker = new DatePicker();
        public readonly TimePicker StartTimePicker = new TimePicker();
        public readonly DatePicker EndDatePicker = new DatePicker();
        public readonly TimePicker EndTimePicker = new TimePicker();
        public readonly CheckBox AllDayCheckBox = new CheckBox();
        public readonly Panel RecurrencePanel = new Panel();
        public readonly Label RecurrenceDescription = new Label();
        public readonly Button RecurrenceButton = new Button();
        public readonly TextBox NotesTextBox = new TextBox();
        public readonly CheckBox DoNotScheduleCheckbox = new CheckBox();
        public readonly Panel TimeblockRulesControlsPanel = new Panel();
        public readonly CheckBox AllowOverbookingCheckbox = new CheckBox();
        public readonly CheckBox LimitToCheckbox = new CheckBox();
        public readonly ComboBox LimitAppointmentCombobox = new ComboBox();
        public readonly CheckBox DisplayExplanationCheckbox = new CheckBox();
        public readonly TextBox DeniedAppointmentExplanation = new TextBox();

        public TimeblockDetailGeneral()
        {
            ColorSwatch.BorderStyle = BorderStyle.FixedSingle;
            ColorSwatch.Height = 20;
            ColorCodeButton.Text = "Color...";
            RecurrenceButton.Text = "Recurrence...";
            AllDayCheckBox.Text = "All day";
            NotesTextBox.Multiline = true;
            NotesTextBox.Height = 50;
            DoNotScheduleCheckbox.Text = "Do not schedule appointments in this timeblock";
            AllowOverbookingCheckbox.Text = "Allow overbooking";
            LimitToCheckbox.Text = "Limit to";
            LimitAppointmentCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayExplanationCheckbox.Text = "Explain a refused appointment with:";
            DeniedAppointmentExplanation.Multiline = true;
            DeniedAppointmentExplanation.Height = 40;
            // Each time picker is tied to the date picker on its own row, start with start and end
            // with end.
            StartTimePicker.DatePicker = StartDatePicker;
            EndTimePicker.DatePicker = EndDatePicker;

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Name:", TimeblockNameComboBox);
            rows.Add("Color:", ColorSwatch);
            // The empty caption puts the button under the swatch with no label of its own; the
            // Width of 90 is set on what Add returns.
            rows.Add("", ColorCodeButton).Width = 90;
            rows.Add("Description:", TimeblockDescTextBox);

            // The time pickers and the all-day box are laid out inside NoRecurrencePanel, whose
            // size is then taken from the finished rows.
            LabeledRows times = new LabeledRows(NoRecurrencePanel);
            times.Add("Start date:", StartDatePicker);
            times.Add("Start time:", StartTimePicker);
            times.Add("End date:", EndDatePicker);
            times.Add("End time:", EndTimePicker);
            times.Add("", AllDayCheckBox);
            NoRecurrencePanel.Size = new System.Drawing.Size(times.Width, times.Height);
            LabeledRows recurrence = new LabeledRows(RecurrencePanel);
            // RecurrencePanel copies NoRecurrencePanel's size rather than its own rows' size, so
            // swapping the two leaves the rows below in place.
            recurrence.AddWide(RecurrenceDescription).Height = 40;
            RecurrencePanel.Size = NoRecurrencePanel.Size;
            RecurrencePanel.Visible = false;
            rows.AddWide(NoRecurrencePanel);
            // The location is read only after rows.AddWide(NoRecurrencePanel) has run.
            // RecurrencePanel goes straight into Controls rather than through rows, so it takes no
            // row of its own and lies over NoRecurrencePanel. Moving this line above the AddWide
            // call would copy the earlier location.
            RecurrencePanel.Location = NoRecurrencePanel.Location;
            Controls.Add(RecurrencePanel);
            rows.Add("", RecurrenceButton).Width = 110;
            rows.Add("Notes:", NotesTextBox);

            rows.AddWide(DoNotScheduleCheckbox);
            // The rule controls get their own rows inside TimeblockRulesControlsPanel, which is
            // sized from those rows before it is added as one wide row.
            LabeledRows rules = new LabeledRows(TimeblockRulesControlsPanel);
            rules.AddWide(AllowOverbookingCheckbox);
            rules.Add("", LimitToCheckbox).Width = 80;
            rules.Add("Appointments:", LimitAppointmentCombobox);
            rules.AddWide(DisplayExplanationCheckbox);
            rules.AddWide(DeniedAppointmentExplanation);
            TimeblockRulesControlsPanel.Size = new System.Drawing.Size(rules.Width, rules.Height);
            rows.AddWide(TimeblockRulesControlsPanel);
            // AutoScroll lets the fixed-size layout scroll when the host makes it smaller than
            // rows.Width by rows.Height.
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
