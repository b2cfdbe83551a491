/*
 * Lays out the calendar and reminder settings as public controls in one LabeledRows grid, for
 * outside code to fill and read; nothing here loads or saves values. The practice id given to the
 * constructor is used only by the "Learn more" link, which opens an UpsellDialog over a
 * WellalixBrowserTask for LearnMoreUrl and that practice. The link and its separator both start
 * hidden, so outside code has to make them visible.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Upsell;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// A practice's calendar options (hours, time slots, colours, timeblock rules) and
    /// appointment reminders. "Learn more", shown only when the reminder offer applies, opens the
    /// offer for the practice.
    /// </summary>
    public class AppointmentOptionsGeneral : UserControl
    {
        /// <summary>
        /// The page shown inside the upsell dialog; the practice id goes with it to the browser
        /// task.
        /// </summary>
        private const string LearnMoreUrl = "http://www.vendor.example/documents/ads/wellalix/wellalix-general.html";

        public readonly TimePicker StartTime = new TimePicker();
        public readonly TimePicker EndTime = new TimePicker();
        public readonly ComboBox TimeIncrements = new ComboBox();
        public readonly CheckBox UseColor = new CheckBox();
        public readonly CheckBox UseTimeblockColor = new CheckBox();
        public readonly CheckBox ShowTimeblockLegend = new CheckBox();
        public readonly CheckBox EnforceTimeblock = new CheckBox();
        public readonly CheckBox EnableAppointmentReminders = new CheckBox();
        public readonly CheckBox EnablePhoneCallReminders = new CheckBox();
        public readonly TextBox CCEmailDistributionList = new TextBox();
        public readonly SeparatorDescription separatorDescription5 = new SeparatorDescription();
        public readonly LinkLabel linkLearnMore = new LinkLabel();
        private readonly int _practiceId;

        public AppointmentOptionsGeneral(int practiceId)
        {
            _practiceId = practiceId;
            // DropDownList limits the choice to the listed items. The list starts empty here, so a
            // caller has to add the increments.
            TimeIncrements.DropDownStyle = ComboBoxStyle.DropDownList;
            UseColor.Text = "Color appointments by their primary reason";
            UseTimeblockColor.Text = "Color the calendar by timeblocks";
            ShowTimeblockLegend.Text = "Show the timeblock legend";
            EnforceTimeblock.Text = "Enforce timeblock rules";
            EnableAppointmentReminders.Text = "Send email reminders of appointments";
            EnablePhoneCallReminders.Text = "Make phone call reminders of appointments";
            linkLearnMore.Text = "Learn more about appointment reminders";
            separatorDescription5.Visible = false;
            linkLearnMore.Visible = false;
            // Every click opens a new dialog without waiting, so several can be open at once.
            linkLearnMore.LinkClicked += delegate { new UpsellDialog(new WellalixBrowserTask(LearnMoreUrl, _practiceId)).Show(); };

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Day starts at:", StartTime);
            rows.Add("Day ends at:", EndTime);
            rows.Add("Time slots (minutes):", TimeIncrements);
            rows.AddWide(UseColor);
            rows.AddWide(UseTimeblockColor);
            rows.AddWide(ShowTimeblockLegend);
            rows.AddWide(EnforceTimeblock);
            rows.AddWide(EnableAppointmentReminders);
            rows.Add("Copy reminders to:", CCEmailDistributionList);
            rows.AddWide(EnablePhoneCallReminders);
            rows.AddWide(separatorDescription5);
            rows.AddWide(linkLearnMore);
            // No size is taken from the rows, so AutoScroll lets the rows scroll whenever the
            // control is smaller than they are.
            AutoScroll = true;
        }
    }
}
