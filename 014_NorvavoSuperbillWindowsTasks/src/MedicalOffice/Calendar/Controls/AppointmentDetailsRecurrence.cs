/*
 * Collects an appointment's recurrence settings in a Windows Forms user control: start and end
 * time, a daily, weekly, monthly or yearly pattern with its own detail panel, and a range (no end,
 * a number of occurrences, or an end date). Each group of radio buttons carries a one-letter code
 * in its Tag, and the string properties Type, DailyType, MonthlyType, YearlyType and RangeType
 * turn the checked button into its code and back. The constructor must run InitializeComponent
 * before InitializeConstants and the event wiring, because both touch controls that the designer
 * code creates. Choosing a pattern raises CheckedChanged, which shows only the matching detail
 * panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	/// <summary>
	/// UI Contorl class for Recurrence Information
	/// </summary>
	public class AppointmentDetailsRecurrence : System.Windows.Forms.UserControl
	{
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription _separatorAppointmentTime;
		private System.Windows.Forms.Panel panel1;
		internal Norvavo.Windows.Forms.TimePicker StartTimePicker;
		private System.Windows.Forms.Label lblStartTime;
		private System.Windows.Forms.Label lblEndTime;
		internal Norvavo.Windows.Forms.TimePicker EndTimePicker;
		private System.Windows.Forms.Panel panel2;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription1;
		private System.Windows.Forms.Panel panel3;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription2;
		private System.Windows.Forms.Label label1;
		internal Norvavo.Windows.Forms.DatePicker StartDatePicker;
		private System.Windows.Forms.Panel panel4;
		/// <summary>
		/// Pattern selector; these four share panel4, so checking one unchecks the others.
		/// </summary>
		internal System.Windows.Forms.RadioButton Daily;
		internal System.Windows.Forms.RadioButton Weekly;
		internal System.Windows.Forms.RadioButton Monthly;
		internal System.Windows.Forms.RadioButton Yearly;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel5;
		/// <summary>
		/// Range selector, grouped in panel5; only which option is checked is exposed as a code,
		/// while the count and date stay in Occurrences and RecurrenceEndDatePicker.
		/// </summary>
		internal System.Windows.Forms.RadioButton EndBy;
		internal System.Windows.Forms.RadioButton EndAfter;
		internal System.Windows.Forms.RadioButton NoEndDate;
		/// <summary>
		/// Free text; nothing in this control parses or checks it.
		/// </summary>
		internal System.Windows.Forms.TextBox Occurrences;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		internal System.Windows.Forms.RadioButton DailyEveryXDays;
		internal System.Windows.Forms.RadioButton DailyEveryWeekday;
		private System.Windows.Forms.Panel PanelDaily;
		private System.Windows.Forms.Panel PanelWeekly;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		internal System.Windows.Forms.CheckBox WeeklySunday;
		internal System.Windows.Forms.CheckBox WeeklyMonday;
		internal System.Windows.Forms.CheckBox WeeklyTuesday;
		internal System.Windows.Forms.CheckBox WeeklyThursday;
		internal System.Windows.Forms.CheckBox WeeklyFriday;
		internal System.Windows.Forms.CheckBox WeeklySaturday;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Panel PanelMonthly;
		private System.Windows.Forms.Panel PanelYearly;
		private System.Windows.Forms.Label label12;
		internal Norvavo.Windows.Forms.DatePicker RecurrenceEndDatePicker;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox MonthlyTypeOfDay;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox MonthlyWeekTypeOfMonth;
		internal System.Windows.Forms.TextBox MonthlyNumMonths2;
		internal System.Windows.Forms.TextBox MonthlyNumMonths;
		internal System.Windows.Forms.TextBox MonthlyDayOfMonth;
		internal System.Windows.Forms.CheckBox WeeklyWednesday;
		internal System.Windows.Forms.TextBox WeeklyNumWeeks;
		internal System.Windows.Forms.TextBox DailyNumDays;
		internal System.Windows.Forms.RadioButton MonthlyDayTypeOfMonth;
		internal System.Windows.Forms.RadioButton MonthlyDayXOfMonth;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox YearlyMonth2;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox YearlyDayOfWeek;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox YearlyMonth;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox YearlyWeekTypeOfMonth;
		internal System.Windows.Forms.TextBox YearlyDayOfMonth;
		internal System.Windows.Forms.RadioButton YearlyTypeOfDay;
		internal System.Windows.Forms.RadioButton YearlyDayOfYear;
		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components;

		public AppointmentDetailsRecurrence()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Initialize constants needed
			InitializeConstants();

			// Turn off the NoneAllowed property since this isn't nullable
			RecurrenceEndDatePicker.NoneAllowed = false;
			StartDatePicker.NoneAllowed = false;

			// Set the datapicker for the timepicker
			StartTimePicker.DatePicker = StartDatePicker;

			// Wired after InitializeComponent, so setting Daily.Checked in the designer code does
			// not raise this handler. The starting visibility comes from the designer instead:
			// only PanelDaily is left visible.
			Daily.CheckedChanged += new System.EventHandler(this.Event_RecurrencePattern_CheckedChanged);
			Weekly.CheckedChanged += new System.EventHandler(this.Event_RecurrencePattern_CheckedChanged);
			Monthly.CheckedChanged += new System.EventHandler(this.Event_RecurrencePattern_CheckedChanged);
			Yearly.CheckedChanged += new System.EventHandler(this.Event_RecurrencePattern_CheckedChanged);
		}

		/// <summary>
		/// Helper method to initialize the constants in the tags of the radio buttons
		/// </summary>
		private void InitializeConstants()
		{
			Daily.Tag = "D";
			Weekly.Tag = "W";
			Monthly.Tag = "M";
			Yearly.Tag = "Y";

			DailyEveryXDays.Tag = "X";
			DailyEveryWeekday.Tag = "W";

			MonthlyDayXOfMonth.Tag = "D";
			MonthlyDayTypeOfMonth.Tag = "T";

			YearlyDayOfYear.Tag = "D";
			YearlyTypeOfDay.Tag = "T";

			NoEndDate.Tag = "N";
			EndAfter.Tag = "O";
			EndBy.Tag = "D";
		}

		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer;
			// the base call runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Builds three stacked panels at y 5, 50 and 175. Inside panel2, the four pattern panels
		/// sit on top of each other (PanelWeekly at 72,21, the rest at 75,21), so the pattern
		/// handler must keep exactly one visible. label2, 1 pixel wide and black, draws the line
		/// between the pattern list and those panels.
		/// </summary>
		private void InitializeComponent()
		{
			this._separatorAppointmentTime = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.panel1 = new System.Windows.Forms.Panel();
			this.EndTimePicker = new Norvavo.Windows.Forms.TimePicker();
			this.lblEndTime = new System.Windows.Forms.Label();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.StartTimePicker = new Norvavo.Windows.Forms.TimePicker();
			this.panel2 = new System.Windows.Forms.Panel();
			this.PanelMonthly = new System.Windows.Forms.Panel();
			this.MonthlyTypeOfDay = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.MonthlyWeekTypeOfMonth = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.MonthlyNumMonths2 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.MonthlyDayTypeOfMonth = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.MonthlyNumMonths = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.MonthlyDayOfMonth = new System.Windows.Forms.TextBox();
			this.MonthlyDayXOfMonth = new System.Windows.Forms.RadioButton();
			this.PanelWeekly = new System.Windows.Forms.Panel();
			this.WeeklySaturday = new System.Windows.Forms.CheckBox();
			this.WeeklyFriday = new System.Windows.Forms.CheckBox();
			this.WeeklyThursday = new System.Windows.Forms.CheckBox();
			this.WeeklyWednesday = new System.Windows.Forms.CheckBox();
			this.WeeklyTuesday = new System.Windows.Forms.CheckBox();
			this.WeeklyMonday = new System.Windows.Forms.CheckBox();
			this.WeeklySunday = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.WeeklyNumWeeks = new System.Windows.Forms.TextBox();
			this.PanelYearly = new System.Windows.Forms.Panel();
			this.YearlyMonth2 = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.YearlyDayOfWeek = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.YearlyMonth = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.YearlyWeekTypeOfMonth = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.YearlyTypeOfDay = new System.Windows.Forms.RadioButton();
			this.YearlyDayOfMonth = new System.Windows.Forms.TextBox();
			this.YearlyDayOfYear = new System.Windows.Forms.RadioButton();
			this.PanelDaily = new System.Windows.Forms.Panel();
			this.DailyEveryWeekday = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.DailyNumDays = new System.Windows.Forms.TextBox();
			this.DailyEveryXDays = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.Yearly = new System.Windows.Forms.RadioButton();
			this.Monthly = new System.Windows.Forms.RadioButton();
			this.Weekly = new System.Windows.Forms.RadioButton();
			this.Daily = new System.Windows.Forms.RadioButton();
			this.separatorDescription1 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.Occurrences = new System.Windows.Forms.TextBox();
			this.RecurrenceEndDatePicker = new Norvavo.Windows.Forms.DatePicker();
			this.EndBy = new System.Windows.Forms.RadioButton();
			this.EndAfter = new System.Windows.Forms.RadioButton();
			this.NoEndDate = new System.Windows.Forms.RadioButton();
			this.StartDatePicker = new Norvavo.Windows.Forms.DatePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.separatorDescription2 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.PanelMonthly.SuspendLayout();
			this.PanelWeekly.SuspendLayout();
			this.PanelYearly.SuspendLayout();
			this.PanelDaily.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			//
			// _separatorAppointmentTime
			//
			this._separatorAppointmentTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._separatorAppointmentTime.DescriptionText = "Appointment Time";
			this._separatorAppointmentTime.FlushLeft = true;
			this._separatorAppointmentTime.Location = new System.Drawing.Point(-1, 0);
			this._separatorAppointmentTime.Name = "_separatorAppointmentTime";
			this._separatorAppointmentTime.Size = new System.Drawing.Size(440, 16);
			this._separatorAppointmentTime.TabIndex = 2;
			//
			// panel1
			//
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.StartTimePicker,
																				 this.EndTimePicker,
																				 this.lblEndTime,
																				 this.lblStartTime,
																				 this._separatorAppointmentTime});
			this.panel1.Location = new System.Drawing.Point(5, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(440, 45);
			this.panel1.TabIndex = 3;
			//
			// EndTimePicker
			//
			this.EndTimePicker.DatePicker = null;
			this.EndTimePicker.Location = new System.Drawing.Point(203, 20);
			this.EndTimePicker.Name = "EndTimePicker";
			this.EndTimePicker.Size = new System.Drawing.Size(77, 21);
			this.EndTimePicker.TabIndex = 6;
			//
			// lblEndTime
			//
			this.lblEndTime.AutoSize = true;
			this.lblEndTime.Location = new System.Drawing.Point(148, 23);
			this.lblEndTime.Name = "lblEndTime";
			this.lblEndTime.Size = new System.Drawing.Size(52, 16);
			this.lblEndTime.TabIndex = 5;
			this.lblEndTime.Text = "End time:";
			//
			// lblStartTime
			//
			this.lblStartTime.AutoSize = true;
			this.lblStartTime.Location = new System.Drawing.Point(5, 23);
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.Size = new System.Drawing.Size(56, 16);
			this.lblStartTime.TabIndex = 4;
			this.lblStartTime.Text = "Start time:";
			//
			// StartTimePicker
			//
			this.StartTimePicker.DatePicker = null;
			this.StartTimePicker.Location = new System.Drawing.Point(63, 20);
			this.StartTimePicker.Name = "StartTimePicker";
			this.StartTimePicker.Size = new System.Drawing.Size(77, 21);
			this.StartTimePicker.TabIndex = 3;
			//
			// panel2
			//
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.PanelMonthly,
																				 this.PanelWeekly,
																				 this.PanelYearly,
																				 this.PanelDaily,
																				 this.label2,
																				 this.panel4,
																				 this.separatorDescription1});
			this.panel2.Location = new System.Drawing.Point(5, 50);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(440, 127);
			this.panel2.TabIndex = 4;
			//
			// PanelMonthly
			//
			this.PanelMonthly.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.MonthlyTypeOfDay,
																					   this.MonthlyWeekTypeOfMonth,
																					   this.label9,
																					   this.MonthlyNumMonths2,
																					   this.label10,
																					   this.MonthlyDayTypeOfMonth,
																					   this.label8,
																					   this.MonthlyNumMonths,
																					   this.label7,
																					   this.MonthlyDayOfMonth,
																					   this.MonthlyDayXOfMonth});
			this.PanelMonthly.Location = new System.Drawing.Point(75, 21);
			this.PanelMonthly.Name = "PanelMonthly";
			this.PanelMonthly.Size = new System.Drawing.Size(350, 60);
			this.PanelMonthly.TabIndex = 8;
			this.PanelMonthly.Visible = false;
			//
			// MonthlyTypeOfDay
			//
			this.MonthlyTypeOfDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MonthlyTypeOfDay.Location = new System.Drawing.Point(115, 27);
			this.MonthlyTypeOfDay.Name = "MonthlyTypeOfDay";
			this.MonthlyTypeOfDay.Size = new System.Drawing.Size(100, 21);
			this.MonthlyTypeOfDay.TabIndex = 22;
			//
			// MonthlyWeekTypeOfMonth
			//
			this.MonthlyWeekTypeOfMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MonthlyWeekTypeOfMonth.Location = new System.Drawing.Point(45, 27);
			this.MonthlyWeekTypeOfMonth.Name = "MonthlyWeekTypeOfMonth";
			this.MonthlyWeekTypeOfMonth.Size = new System.Drawing.Size(65, 21);
			this.MonthlyWeekTypeOfMonth.TabIndex = 21;
			//
			// label9
			//
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(302, 30);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(49, 16);
			this.label9.TabIndex = 20;
			this.label9.Text = "month(s)";
			//
			// MonthlyNumMonths2
			//
			this.MonthlyNumMonths2.Location = new System.Drawing.Point(262, 28);
			this.MonthlyNumMonths2.Name = "MonthlyNumMonths2";
			this.MonthlyNumMonths2.Size = new System.Drawing.Size(35, 20);
			this.MonthlyNumMonths2.TabIndex = 19;
			this.MonthlyNumMonths2.Text = "";
			//
			// label10
			//
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(217, 30);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(44, 16);
			this.label10.TabIndex = 18;
			this.label10.Text = "of every";
			//
			// MonthlyDayTypeOfMonth
			//
			this.MonthlyDayTypeOfMonth.Checked = true;
			this.MonthlyDayTypeOfMonth.Location = new System.Drawing.Point(0, 25);
			this.MonthlyDayTypeOfMonth.Name = "MonthlyDayTypeOfMonth";
			this.MonthlyDayTypeOfMonth.Size = new System.Drawing.Size(45, 24);
			this.MonthlyDayTypeOfMonth.TabIndex = 16;
			this.MonthlyDayTypeOfMonth.TabStop = true;
			this.MonthlyDayTypeOfMonth.Text = "The";
			//
			// label8
			//
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(170, 5);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(49, 16);
			this.label8.TabIndex = 15;
			this.label8.Text = "month(s)";
			//
			// MonthlyNumMonths
			//
			this.MonthlyNumMonths.Location = new System.Drawing.Point(130, 2);
			this.MonthlyNumMonths.Name = "MonthlyNumMonths";
			this.MonthlyNumMonths.Size = new System.Drawing.Size(35, 20);
			this.MonthlyNumMonths.TabIndex = 14;
			this.MonthlyNumMonths.Text = "";
			//
			// label7
			//
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(84, 4);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(44, 16);
			this.label7.TabIndex = 12;
			this.label7.Text = "of every";
			//
			// MonthlyDayOfMonth
			//
			this.MonthlyDayOfMonth.Location = new System.Drawing.Point(45, 2);
			this.MonthlyDayOfMonth.Name = "MonthlyDayOfMonth";
			this.MonthlyDayOfMonth.Size = new System.Drawing.Size(35, 20);
			this.MonthlyDayOfMonth.TabIndex = 11;
			this.MonthlyDayOfMonth.Text = "";
			//
			// MonthlyDayXOfMonth
			//
			this.MonthlyDayXOfMonth.Checked = true;
			this.MonthlyDayXOfMonth.Location = new System.Drawing.Point(0, 0);
			this.MonthlyDayXOfMonth.Name = "MonthlyDayXOfMonth";
			this.MonthlyDayXOfMonth.Size = new System.Drawing.Size(45, 24);
			this.MonthlyDayXOfMonth.TabIndex = 10;
			this.MonthlyDayXOfMonth.TabStop = true;
			this.MonthlyDayXOfMonth.Text = "Day";
			//
			// PanelWeekly
			//
			this.PanelWeekly.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.WeeklySaturday,
																					  this.WeeklyFriday,
																					  this.WeeklyThursday,
																					  this.WeeklyWednesday,
																					  this.WeeklyTuesday,
																					  this.WeeklyMonday,
																					  this.WeeklySunday,
																					  this.label6,
																					  this.label5,
																					  this.WeeklyNumWeeks});
			this.PanelWeekly.Location = new System.Drawing.Point(72, 21);
			this.PanelWeekly.Name = "PanelWeekly";
			this.PanelWeekly.Size = new System.Drawing.Size(310, 85);
			this.PanelWeekly.TabIndex = 7;
			this.PanelWeekly.Visible = false;
			//
			// WeeklySaturday
			//
			this.WeeklySaturday.Location = new System.Drawing.Point(154, 50);
			this.WeeklySaturday.Name = "WeeklySaturday";
			this.WeeklySaturday.Size = new System.Drawing.Size(70, 24);
			this.WeeklySaturday.TabIndex = 21;
			this.WeeklySaturday.Text = "Saturday";
			//
			// WeeklyFriday
			//
			this.WeeklyFriday.Location = new System.Drawing.Point(83, 50);
			this.WeeklyFriday.Name = "WeeklyFriday";
			this.WeeklyFriday.Size = new System.Drawing.Size(65, 24);
			this.WeeklyFriday.TabIndex = 20;
			this.WeeklyFriday.Text = "Friday";
			//
			// WeeklyThursday
			//
			this.WeeklyThursday.Location = new System.Drawing.Point(6, 50);
			this.WeeklyThursday.Name = "WeeklyThursday";
			this.WeeklyThursday.Size = new System.Drawing.Size(85, 24);
			this.WeeklyThursday.TabIndex = 19;
			this.WeeklyThursday.Text = "Thursday";
			//
			// WeeklyWednesday
			//
			this.WeeklyWednesday.Location = new System.Drawing.Point(223, 25);
			this.WeeklyWednesday.Name = "WeeklyWednesday";
			this.WeeklyWednesday.Size = new System.Drawing.Size(85, 24);
			this.WeeklyWednesday.TabIndex = 18;
			this.WeeklyWednesday.Text = "Wednesday";
			//
			// WeeklyTuesday
			//
			this.WeeklyTuesday.Location = new System.Drawing.Point(154, 25);
			this.WeeklyTuesday.Name = "WeeklyTuesday";
			this.WeeklyTuesday.Size = new System.Drawing.Size(70, 24);
			this.WeeklyTuesday.TabIndex = 17;
			this.WeeklyTuesday.Text = "Tuesday";
			//
			// WeeklyMonday
			//
			this.WeeklyMonday.Location = new System.Drawing.Point(83, 25);
			this.WeeklyMonday.Name = "WeeklyMonday";
			this.WeeklyMonday.Size = new System.Drawing.Size(65, 24);
			this.WeeklyMonday.TabIndex = 16;
			this.WeeklyMonday.Text = "Monday";
			//
			// WeeklySunday
			//
			this.WeeklySunday.Location = new System.Drawing.Point(7, 25);
			this.WeeklySunday.Name = "WeeklySunday";
			this.WeeklySunday.Size = new System.Drawing.Size(65, 24);
			this.WeeklySunday.TabIndex = 15;
			this.WeeklySunday.Text = "Sunday";
			//
			// label6
			//
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(5, 5);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(65, 16);
			this.label6.TabIndex = 14;
			this.label6.Text = "Recur every";
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(113, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(63, 16);
			this.label5.TabIndex = 12;
			this.label5.Text = "week(s) on:";
			//
			// WeeklyNumWeeks
			//
			this.WeeklyNumWeeks.Location = new System.Drawing.Point(73, 3);
			this.WeeklyNumWeeks.Name = "WeeklyNumWeeks";
			this.WeeklyNumWeeks.Size = new System.Drawing.Size(35, 20);
			this.WeeklyNumWeeks.TabIndex = 11;
			this.WeeklyNumWeeks.Text = "";
			//
			// PanelYearly
			//
			this.PanelYearly.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.YearlyMonth2,
																					  this.YearlyDayOfWeek,
																					  this.YearlyMonth,
																					  this.YearlyWeekTypeOfMonth,
																					  this.label12,
																					  this.YearlyTypeOfDay,
																					  this.YearlyDayOfMonth,
																					  this.YearlyDayOfYear});
			this.PanelYearly.Location = new System.Drawing.Point(75, 21);
			this.PanelYearly.Name = "PanelYearly";
			this.PanelYearly.Size = new System.Drawing.Size(375, 60);
			this.PanelYearly.TabIndex = 9;
			this.PanelYearly.Visible = false;
			//
			// YearlyMonth2
			//
			this.YearlyMonth2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.YearlyMonth2.Location = new System.Drawing.Point(236, 27);
			this.YearlyMonth2.Name = "YearlyMonth2";
			this.YearlyMonth2.Size = new System.Drawing.Size(100, 21);
			this.YearlyMonth2.TabIndex = 25;
			//
			// YearlyDayOfWeek
			//
			this.YearlyDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.YearlyDayOfWeek.Location = new System.Drawing.Point(121, 27);
			this.YearlyDayOfWeek.Name = "YearlyDayOfWeek";
			this.YearlyDayOfWeek.Size = new System.Drawing.Size(100, 21);
			this.YearlyDayOfWeek.TabIndex = 24;
			//
			// YearlyMonth
			//
			this.YearlyMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.YearlyMonth.Location = new System.Drawing.Point(51, 2);
			this.YearlyMonth.Name = "YearlyMonth";
			this.YearlyMonth.Size = new System.Drawing.Size(100, 21);
			this.YearlyMonth.TabIndex = 23;
			//
			// YearlyWeekTypeOfMonth
			//
			this.YearlyWeekTypeOfMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.YearlyWeekTypeOfMonth.Location = new System.Drawing.Point(51, 27);
			this.YearlyWeekTypeOfMonth.Name = "YearlyWeekTypeOfMonth";
			this.YearlyWeekTypeOfMonth.Size = new System.Drawing.Size(65, 21);
			this.YearlyWeekTypeOfMonth.TabIndex = 22;
			//
			// label12
			//
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(221, 30);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(14, 16);
			this.label12.TabIndex = 18;
			this.label12.Text = "of";
			//
			// YearlyTypeOfDay
			//
			this.YearlyTypeOfDay.Checked = true;
			this.YearlyTypeOfDay.Location = new System.Drawing.Point(0, 25);
			this.YearlyTypeOfDay.Name = "YearlyTypeOfDay";
			this.YearlyTypeOfDay.Size = new System.Drawing.Size(45, 24);
			this.YearlyTypeOfDay.TabIndex = 16;
			this.YearlyTypeOfDay.TabStop = true;
			this.YearlyTypeOfDay.Text = "The";
			//
			// YearlyDayOfMonth
			//
			this.YearlyDayOfMonth.Location = new System.Drawing.Point(156, 2);
			this.YearlyDayOfMonth.Name = "YearlyDayOfMonth";
			this.YearlyDayOfMonth.Size = new System.Drawing.Size(35, 20);
			this.YearlyDayOfMonth.TabIndex = 14;
			this.YearlyDayOfMonth.Text = "";
			//
			// YearlyDayOfYear
			//
			this.YearlyDayOfYear.Checked = true;
			this.YearlyDayOfYear.Location = new System.Drawing.Point(0, 0);
			this.YearlyDayOfYear.Name = "YearlyDayOfYear";
			this.YearlyDayOfYear.Size = new System.Drawing.Size(60, 24);
			this.YearlyDayOfYear.TabIndex = 10;
			this.YearlyDayOfYear.TabStop = true;
			this.YearlyDayOfYear.Text = "Every";
			//
			// PanelDaily
			//
			this.PanelDaily.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.DailyEveryWeekday,
																					 this.label4,
																					 this.DailyNumDays,
																					 this.DailyEveryXDays});
			this.PanelDaily.Location = new System.Drawing.Point(75, 21);
			this.PanelDaily.Name = "PanelDaily";
			this.PanelDaily.Size = new System.Drawing.Size(130, 60);
			this.PanelDaily.TabIndex = 6;
			//
			// DailyEveryWeekday
			//
			this.DailyEveryWeekday.Location = new System.Drawing.Point(0, 25);
			this.DailyEveryWeekday.Name = "DailyEveryWeekday";
			this.DailyEveryWeekday.Size = new System.Drawing.Size(100, 24);
			this.DailyEveryWeekday.TabIndex = 13;
			this.DailyEveryWeekday.Text = "Every weekday";
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(90, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(36, 16);
			this.label4.TabIndex = 12;
			this.label4.Text = "day(s)";
			//
			// DailyNumDays
			//
			this.DailyNumDays.Location = new System.Drawing.Point(50, 2);
			this.DailyNumDays.Name = "DailyNumDays";
			this.DailyNumDays.Size = new System.Drawing.Size(35, 20);
			this.DailyNumDays.TabIndex = 11;
			this.DailyNumDays.Text = "";
			//
			// DailyEveryXDays
			//
			this.DailyEveryXDays.Checked = true;
			this.DailyEveryXDays.Location = new System.Drawing.Point(0, 0);
			this.DailyEveryXDays.Name = "DailyEveryXDays";
			this.DailyEveryXDays.Size = new System.Drawing.Size(55, 24);
			this.DailyEveryXDays.TabIndex = 10;
			this.DailyEveryXDays.TabStop = true;
			this.DailyEveryXDays.Text = "Every";
			//
			// label2
			//
			this.label2.BackColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(65, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(1, 100);
			this.label2.TabIndex = 5;
			//
			// panel4
			//
			this.panel4.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.Yearly,
																				 this.Monthly,
																				 this.Weekly,
																				 this.Daily});
			this.panel4.Location = new System.Drawing.Point(1, 21);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(60, 105);
			this.panel4.TabIndex = 4;
			//
			// Yearly
			//
			this.Yearly.Location = new System.Drawing.Point(0, 75);
			this.Yearly.Name = "Yearly";
			this.Yearly.Size = new System.Drawing.Size(55, 24);
			this.Yearly.TabIndex = 3;
			this.Yearly.Text = "Yearly";
			//
			// Monthly
			//
			this.Monthly.Location = new System.Drawing.Point(0, 50);
			this.Monthly.Name = "Monthly";
			this.Monthly.Size = new System.Drawing.Size(65, 24);
			this.Monthly.TabIndex = 2;
			this.Monthly.Text = "Monthly";
			//
			// Weekly
			//
			this.Weekly.Location = new System.Drawing.Point(0, 25);
			this.Weekly.Name = "Weekly";
			this.Weekly.Size = new System.Drawing.Size(60, 24);
			this.Weekly.TabIndex = 1;
			this.Weekly.Text = "Weekly";
			//
			// Daily
			//
			this.Daily.Checked = true;
			this.Daily.Location = new System.Drawing.Point(0, 0);
			this.Daily.Name = "Daily";
			this.Daily.Size = new System.Drawing.Size(55, 24);
			this.Daily.TabIndex = 0;
			this.Daily.TabStop = true;
			this.Daily.Text = "Daily";
			//
			// separatorDescription1
			//
			this.separatorDescription1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.separatorDescription1.DescriptionText = "Recurrence Pattern";
			this.separatorDescription1.FlushLeft = true;
			this.separatorDescription1.Location = new System.Drawing.Point(-3, 1);
			this.separatorDescription1.Name = "separatorDescription1";
			this.separatorDescription1.Size = new System.Drawing.Size(445, 16);
			this.separatorDescription1.TabIndex = 3;
			//
			// panel3
			//
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel5,
																				 this.StartDatePicker,
																				 this.label1,
																				 this.separatorDescription2});
			this.panel3.Location = new System.Drawing.Point(5, 175);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(440, 95);
			this.panel3.TabIndex = 5;
			//
			// panel5
			//
			this.panel5.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label3,
																				 this.Occurrences,
																				 this.RecurrenceEndDatePicker,
																				 this.EndBy,
																				 this.EndAfter,
																				 this.NoEndDate});
			this.panel5.Location = new System.Drawing.Point(135, 20);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(223, 78);
			this.panel5.TabIndex = 7;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(108, 29);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(66, 16);
			this.label3.TabIndex = 9;
			this.label3.Text = "occurrences";
			//
			// Occurrences
			//
			this.Occurrences.Location = new System.Drawing.Point(70, 27);
			this.Occurrences.Name = "Occurrences";
			this.Occurrences.Size = new System.Drawing.Size(35, 20);
			this.Occurrences.TabIndex = 8;
			this.Occurrences.Text = "";
			//
			// RecurrenceEndDatePicker
			//
			this.RecurrenceEndDatePicker.Drop = false;
			this.RecurrenceEndDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.RecurrenceEndDatePicker.Location = new System.Drawing.Point(70, 52);
			this.RecurrenceEndDatePicker.MaxLength = 32767;
			this.RecurrenceEndDatePicker.Name = "RecurrenceEndDatePicker";
			this.RecurrenceEndDatePicker.Size = new System.Drawing.Size(88, 20);
			this.RecurrenceEndDatePicker.TabIndex = 7;
			//
			// EndBy
			//
			this.EndBy.Location = new System.Drawing.Point(0, 50);
			this.EndBy.Name = "EndBy";
			this.EndBy.Size = new System.Drawing.Size(65, 24);
			this.EndBy.TabIndex = 2;
			this.EndBy.Text = "End by:";
			//
			// EndAfter
			//
			this.EndAfter.Location = new System.Drawing.Point(0, 25);
			this.EndAfter.Name = "EndAfter";
			this.EndAfter.Size = new System.Drawing.Size(75, 24);
			this.EndAfter.TabIndex = 1;
			this.EndAfter.Text = "End after:";
			//
			// NoEndDate
			//
			this.NoEndDate.Checked = true;
			this.NoEndDate.Location = new System.Drawing.Point(0, 0);
			this.NoEndDate.Name = "NoEndDate";
			this.NoEndDate.Size = new System.Drawing.Size(85, 24);
			this.NoEndDate.TabIndex = 0;
			this.NoEndDate.TabStop = true;
			this.NoEndDate.Text = "No end date";
			//
			// StartDatePicker
			//
			this.StartDatePicker.Drop = false;
			this.StartDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.StartDatePicker.Location = new System.Drawing.Point(40, 20);
			this.StartDatePicker.MaxLength = 32767;
			this.StartDatePicker.Name = "StartDatePicker";
			this.StartDatePicker.Size = new System.Drawing.Size(88, 20);
			this.StartDatePicker.TabIndex = 6;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Start:";
			//
			// separatorDescription2
			//
			this.separatorDescription2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.separatorDescription2.DescriptionText = "Range of Recurrence";
			this.separatorDescription2.FlushLeft = true;
			this.separatorDescription2.Location = new System.Drawing.Point(-4, 0);
			this.separatorDescription2.Name = "separatorDescription2";
			this.separatorDescription2.Size = new System.Drawing.Size(445, 16);
			this.separatorDescription2.TabIndex = 3;
			//
			// AppointmentDetailsRecurrence
			//
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel3,
																		  this.panel2,
																		  this.panel1});
			this.Name = "AppointmentDetailsRecurrence";
			this.Size = new System.Drawing.Size(450, 279);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.PanelMonthly.ResumeLayout(false);
			this.PanelWeekly.ResumeLayout(false);
			this.PanelYearly.ResumeLayout(false);
			this.PanelDaily.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public string Type
		{
			get 
			{
				// Returns "" if no pattern button is checked.
				string type = "";

				if (Daily.Checked)
				{
					type = (string) Daily.Tag ;
				}
				else if (Weekly.Checked)
				{
					type = (string) Weekly.Tag;
				}
				else if (Monthly.Checked)
				{
					type = (string) Monthly.Tag;
				}
				else if (Yearly.Checked)
				{
					type = (string)Yearly.Tag;
				}

				return type;
			}
			set
			{
				// Codes compare as strings, and a value matching no tag (null, "", "X") leaves the
				// selection unchanged. For example, "M" fails against "D" and "W", matches
				// Monthly, and checking Monthly unchecks the previous button. Both changes raise
				// CheckedChanged, which then shows PanelMonthly.
				if (((string) Daily.Tag) == value)
				{
					Daily.Checked = true;
				}
				else if (((string) Weekly.Tag) == value)
				{
					Weekly.Checked = true;
				}
				else if (((string) Monthly.Tag) == value)
				{
					Monthly.Checked = true;
				}
				else if (((string) Yearly.Tag) == value)
				{
					Yearly.Checked = true;
				}
			}
		}

		/// <summary>
		/// "X" means every N days (count in DailyNumDays) and "W" every weekday. This "W" is
		/// separate from Weekly's "W" in Type.
		/// </summary>
		public string DailyType
		{
			get 
			{
				string dailyType = "";

				if (DailyEveryXDays.Checked)
				{
					dailyType = (string) DailyEveryXDays.Tag ;
				}
				else if (DailyEveryWeekday.Checked)
				{
					dailyType = (string) DailyEveryWeekday.Tag;
				}

				return dailyType;
			}
			set
			{
				if (((string) DailyEveryXDays.Tag) == value)
				{
					DailyEveryXDays.Checked = true;
				}
				else if (((string) DailyEveryWeekday.Tag) == value)
				{
					DailyEveryWeekday.Checked = true;
				}
			}
		}
		/// <summary>
		/// "D" is a numbered day of the month, "T" a week-and-day choice from the combo boxes; the
		/// two buttons share PanelMonthly.
		/// </summary>
		public string MonthlyType
		{
			get 
			{
				string monthlyType = "";

				if (MonthlyDayXOfMonth.Checked)
				{
					monthlyType = (string) MonthlyDayXOfMonth.Tag ;
				}
				else if (MonthlyDayTypeOfMonth.Checked)
				{
					monthlyType = (string) MonthlyDayTypeOfMonth.Tag;
				}

				return monthlyType;
			}
			set
			{
				if (((string) MonthlyDayXOfMonth.Tag) == value)
				{
					MonthlyDayXOfMonth.Checked = true;
				}
				else if (((string) MonthlyDayTypeOfMonth.Tag) == value)
				{
					MonthlyDayTypeOfMonth.Checked = true;
				}
			}
		}

		/// <summary>
		/// "D" is a month and day, "T" a week, weekday and month choice; both buttons share
		/// PanelYearly.
		/// </summary>
		public string YearlyType
		{
			get 
			{
				string YearlyType = "";

				if (YearlyDayOfYear.Checked)
				{
					YearlyType = (string) YearlyDayOfYear.Tag ;
				}
				else if (YearlyTypeOfDay.Checked)
				{
					YearlyType = (string) YearlyTypeOfDay.Tag;
				}

				return YearlyType;
			}
			set
			{
				if (((string) YearlyDayOfYear.Tag) == value)
				{
					YearlyDayOfYear.Checked = true;
				}
				else if (((string) YearlyTypeOfDay.Tag) == value)
				{
					YearlyTypeOfDay.Checked = true;
				}
			}
		}

		/// <summary>
		/// "N" is no end date, "O" a number of occurrences and "D" an end-by date.
		/// </summary>
		public string RangeType
		{
			get 
			{
				string rangeType = "";

				if (NoEndDate.Checked)
				{
					rangeType = (string) NoEndDate.Tag ;
				}
				else if (EndAfter.Checked)
				{
					rangeType = (string) EndAfter.Tag;
				}
				else if (EndBy.Checked)
				{
					rangeType = (string) EndBy.Tag;
				}

				return rangeType;
			}
			set
			{
				if (((string) NoEndDate.Tag) == value)
				{
					NoEndDate.Checked = true;
				}
				else if (((string) EndAfter.Tag) == value)
				{
					EndAfter.Checked = true;
				}
				else if (((string) EndBy.Tag) == value)
				{
					EndBy.Checked = true;
				}
			}
		}
		/// <summary>
		/// Fires for both the button being checked and the one being cleared. Visibility is
		/// recomputed from all four buttons, not from the sender, so the order of the two events
		/// does not matter.
		/// </summary>
		private void Event_RecurrencePattern_CheckedChanged( object sender, System.EventArgs e)
		{
			PanelDaily.Visible = Daily.Checked;
			PanelWeekly.Visible = Weekly.Checked;
			PanelMonthly.Visible = Monthly.Checked;
			PanelYearly.Visible = Yearly.Checked;
		}
	}
}
