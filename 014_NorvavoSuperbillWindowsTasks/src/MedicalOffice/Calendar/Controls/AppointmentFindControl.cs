/*
 * Shows an appointment search bar with start and end date pickers, built on the base find
 * control's layout and its Find Now flow. The constructor removes the inherited Show All button,
 * widens the search text box into the freed space, and wires the Clear button to both the date
 * reset and the base Show All handler. Find Now checks the two dates before the base search runs.
 */
using System;
using S = System;
using W = System.Windows;
using F = System.Windows.Forms;
using SC = System.ComponentModel;
using D = System.Drawing;

using T = System.Threading;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;


namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentFindControl : UI.Controls.FindControl
	{
		/// <summary>
		/// The placeholder names the missing date, so a form with both dates empty gets one
		/// combined message instead of two.
		/// </summary>
		const string DATE_ERROR_MESSAGE1 = "Please select a valid {0}.";
		const string DATE_ERROR_MESSAGE2 = "Please select an end date greater than the start date.";
		internal Norvavo.Windows.Forms.DatePicker StartDate;
		internal Norvavo.Windows.Forms.DatePicker EndDate;
		private F.Label label1;
		private F.Label label2;
		private F.Button _clear;

		private void InitializeComponent()
		{
			this.StartDate = new Norvavo.Windows.Forms.DatePicker();
			this.EndDate = new Norvavo.Windows.Forms.DatePicker();
			this._clear = new F.Button();
			this.label1 = new F.Label();
			this.label2 = new F.Label();
			this.controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlSpacing
			// 
			this.controlSpacing.Location = new System.Drawing.Point( 5, 3 );
			// 
			// mainPanel
			// 
			this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mainPanel.Controls.Add(this.label2);
			this.mainPanel.Controls.Add(this.label1);
			this.mainPanel.Controls.Add(this._clear);
			this.mainPanel.Controls.Add(this.EndDate);
			this.mainPanel.Controls.Add(this.StartDate);
			this.mainPanel.Size = new System.Drawing.Size(630, 51);
			this.mainPanel.Controls.SetChildIndex(this.StartDate, 0);
			this.mainPanel.Controls.SetChildIndex(this.controlSpacing, 0);
			this.mainPanel.Controls.SetChildIndex(this.EndDate, 0);
			this.mainPanel.Controls.SetChildIndex(this._clear, 0);
			this.mainPanel.Controls.SetChildIndex(this.label1, 0);
			this.mainPanel.Controls.SetChildIndex(this.label2, 0);
			// 
			// StartDate
			// 
			this.StartDate.Drop = false;
			this.StartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.StartDate.Location = new System.Drawing.Point(67, 26);
			this.StartDate.MaxLength = 32767;
			this.StartDate.Name = "StartDate";
			this.StartDate.NoneAllowed = false;
			this.StartDate.ObjectValue = new System.DateTime(2004, 10, 4, 0, 0, 0, 0);
			this.StartDate.Size = new System.Drawing.Size(88, 20);
			this.StartDate.TabIndex = 7;
			// 
			// EndDate
			// 
			this.EndDate.Drop = false;
			this.EndDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.EndDate.Location = new System.Drawing.Point(196, 26);
			this.EndDate.MaxLength = 32767;
			this.EndDate.Name = "EndDate";
			this.EndDate.NoneAllowed = false;
			this.EndDate.ObjectValue = new System.DateTime(2004, 10, 4, 0, 0, 0, 0);
			this.EndDate.Size = new System.Drawing.Size(88, 20);
			this.EndDate.TabIndex = 8;
			// 
			// _clear
			// 
			this._clear.Anchor = ((F.AnchorStyles)((F.AnchorStyles.Top | F.AnchorStyles.Right)));
			this._clear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._clear.Location = new System.Drawing.Point(554, 26);
			this._clear.Name = "_clear";
			this._clear.Size = new System.Drawing.Size(71, 20);
			this._clear.TabIndex = 7;
			this._clear.Text = "Clear";
			this._clear.Text = "Clear";
			this._clear.Click += new System.EventHandler(this.OnClearClicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 30);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Between";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(162, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(25, 13);
			this.label2.TabIndex = 10;
			this.label2.Text = "and";
			// 
			// AppointmentFindControl
			// 
			this.BorderStyle = F.BorderStyle.FixedSingle;
			this.Name = "AppointmentFindControl";
			this.Size = new System.Drawing.Size(640, 61);
			this.controlSpacing.ResumeLayout(false);
			this.controlSpacing.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		
		public AppointmentFindControl()
		{
			InitializeComponent();

			controlSpacing.SuspendLayout();
			// The text box grows by exactly the removed button's width plus one gap, so the row
			// keeps its right edge once Show All is gone.
			_lookFor.Width += _showAll.Width + controlSpacing.HorizontalBetweenControls;

			// Clear now runs two handlers in subscription order: OnClearClicked, wired in
			// InitializeComponent, resets the dates first, and then the base Show All handler
			// runs.
			_clear.Click += _showAll_Click;
			controlSpacing.Controls.Remove( _showAll );
			controlSpacing.Refresh();
			controlSpacing.ResumeLayout( true );
		}


		public void SetDateRange(DateTime start, DateTime end)
		{
			StartDate.ObjectValue = start;
			EndDate.ObjectValue = end;
		}


		protected DateTime GetStartDate()
		{
			DateTime system = S.DateTime.Now;
			DateTime appStartDate = new DateTime( system.Year, S.DateTime.Now.Month, S.DateTime.Now.Day, 00, 00, 00 );
			// Midnight today minus ten days, so 14:30 on 15 March gives 5 March 00:00.
			return appStartDate.AddDays( -10 );
		}


		protected DateTime GetEndDate()
		{
			DateTime system = S.DateTime.Now;
			DateTime appStartDate = new DateTime( system.Year, S.DateTime.Now.Month, S.DateTime.Now.Day, 00, 00, 00 );
			// +1 day -1 minute: we want to cover a calendar month, not the last day of the month (which will include
			// all of the next month, not what is wanted). We don't set the time to 23:59 because we want to appear
			// universal, not put a lot of effort into searches, and we don't want the pain/error in local time
			// calculations if the user is searching around midnight.
			return appStartDate.AddDays( 31d ).AddMinutes( -1d );
		}


		private void OnClearClicked(object sender, S.EventArgs e)
		{
			StartDate.ObjectValue = GetStartDate();
			EndDate.ObjectValue = GetEndDate();				
		}


		protected override void OnFindNowClicked()
		{
			DateTime start = DateTime.MinValue;
			DateTime end = DateTime.MinValue;
			if (StartDate.ObjectValue == null && EndDate.ObjectValue == null)
			{
				MessageBoxHelper.ShowInformation(string.Format(DATE_ERROR_MESSAGE1, "start and end date"));
				return;
			}

			if (StartDate.ObjectValue == null)
			{
				MessageBoxHelper.ShowInformation(string.Format(DATE_ERROR_MESSAGE1, "start date"));
				return;
			}

			if (EndDate.ObjectValue == null)
			{
				MessageBoxHelper.ShowInformation(string.Format(DATE_ERROR_MESSAGE1, "end date"));
				return;
			}

			if (DateTime.TryParse(StartDate.ObjectValue.ToString(), out start) && DateTime.TryParse(EndDate.ObjectValue.ToString(), out end))
			    if (!start.Equals(DateTime.MinValue) && !end.Equals(DateTime.MinValue))
			    {
			        // The end is stretched to 23:59 on its own day, so a start later that same day
			        // still passes: start 4 Oct 09:00 against end 4 Oct 00:00 compares with 4 Oct
			        // 23:59 and is accepted, while start 5 Oct 00:00 is rejected. If either value
			        // fails to parse or is MinValue, this check is skipped and the search goes
			        // ahead.
			        if (start > end.AddDays(1).AddMinutes(-1))
			        {
			            MessageBoxHelper.ShowInformation(DATE_ERROR_MESSAGE2);
			            return;
			        }
			    }

		    base.OnFindNowClicked();
		}
	}
}
