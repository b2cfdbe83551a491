/*
 * Builds a scheduling user control that shows one shared Infragistics calendar through a small
 * month picker and either a day view or a month view, with a resource list, a service-location
 * combo, a legend and action buttons beside it. Setting SelectionType puts the active view into
 * _calendarPanel and seeds the selected date range. After that, selection changes in the shared
 * CalendarInfo run Event_AfterSelectedDateRangeChange. That handler widens the range to a full
 * week or a Monday–Friday week and raises VisibleDaysChanged, plus VisibleDaysSpanNewMonth when
 * the range crosses a month. The Today and Current Week buttons reset the active day to today and
 * rebuild the selection for the current mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	/// <summary>
	/// The internal fields expose the views, lists and buttons to the rest of the assembly, while
	/// the private panels only provide layout.
	/// </summary>
	public class CalendarGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel _datePanel = null;
		private System.Windows.Forms.Panel _resourcePanel = null;
		private System.Windows.Forms.Panel _actionMenuPanel = null;
		private System.Windows.Forms.Panel _calendarPanelMain = null;
		private System.Windows.Forms.Panel _dateControlPanel = null;
		private System.Windows.Forms.Panel _resourceControlPanel = null;
		private System.Windows.Forms.Label lblSelectResource = null;
		private System.Windows.Forms.Label lblChangeDate= null;
		internal System.Windows.Forms.Button ActionsButton = null;
		private System.Windows.Forms.Panel _buttonPanel = null;
		private System.Windows.Forms.Panel _buttonControlPanel = null;
		private System.Windows.Forms.Panel _buttonWeekControlPanel = null;
		
		/// <summary>
		/// Both buttons sit at the same spot inside the button panel, so SwitchCalendarType shows
		/// at most one of their panels at a time.
		/// </summary>
		internal CalendareButton button1 = null;
		internal CalendareButton btnWeek = null;

		private System.ComponentModel.Container components;
		
		/// <summary>
		/// This is the single data and selection source for DayControl, MonthControl and
		/// DateControl, so a date picked in the small picker moves the main view too.
		/// </summary>
		internal Infragistics.Win.UltraWinSchedule.UltraCalendarInfo CalendarInfo = null;
		internal Infragistics.Win.UltraWinSchedule.UltraCalendarLook CalendarLook = null;
		/// <summary>
		/// The picker has its own look, so LoadCalendarByMonth's bolding changes only the picker
		/// and not the main views.
		/// </summary>
		internal Infragistics.Win.UltraWinSchedule.UltraCalendarLook CalendarLookDateControl = null;
		internal Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti DateControl = null;
		internal Infragistics.Win.UltraWinSchedule.UltraDayView DayControl = null;
		internal Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle MonthControl = null;
		internal ListBoxSelector Resources = null;
		internal Norvavo.Superbill.Windows.UI.Controls.LegendControl Legend = null;
		
		internal System.Windows.Forms.Button RefreshButton = null;
        #region Location Dropdown Declaration and Implemetation
        private System.Windows.Forms.Panel _locationPanel = null;
        private System.Windows.Forms.Label lblSelectLocation = null;
        private System.Windows.Forms.Panel _locationControlPanel = null;
        private System.Windows.Forms.Panel _rightPanel = null;
        #endregion
		
		/// <summary>
		/// This is read only in the constructor, so assigning it later does not recolour today in
		/// either look.
		/// </summary>
		internal System.Drawing.Color TodayBackColor = System.Drawing.Color.Yellow;


		public CalendarGeneral() 
		{
			// Must run first, because it creates the panels and Legend that the lines below use.
			InitializeComponent();

            // setup defaults for legend
            Legend.LegendItems = new System.Collections.Generic.SortedDictionary<TimeblockLegendItem, TimeblockLegendItem>();
			
			// hook into the events of the buttons
			button1.Click+=new EventHandler(button1_Click);
			// Both buttons share one handler, which branches on SelectionType and not on which
			// button was clicked.
			btnWeek.Click += new EventHandler(button1_Click);

			// setup our resource controls
			Resources = new ListBoxSelector();
			Resources.ShowToolTips = false;
			Resources.Dock = System.Windows.Forms.DockStyle.Fill;
			_resourceControlPanel.Controls.Add(Resources);
			
			// setup our calendar info
			CalendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo();
			// Removes any owners and hides the unassigned owner, so the owner-grouped day view
			// shows only owners added later.
			CalendarInfo.Owners.UnassignedOwner.Visible = false;
			CalendarInfo.Owners.Clear();
			CalendarInfo.SelectTypeActivity = Infragistics.Win.UltraWinSchedule.SelectType.Continuous;
			// This is hooked here for the control's lifetime; SelectWeek and SelectWorkweek unhook
			// it briefly while they change the selection.
			CalendarInfo.AfterSelectedDateRangeChange+=new EventHandler(Event_AfterSelectedDateRangeChange);
			
			// setup our looks
			CalendarLook =  new Infragistics.Win.UltraWinSchedule.UltraCalendarLook();
			CalendarLook.TodayAppearance.BackColor = this.TodayBackColor;
			CalendarLookDateControl = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook();
			CalendarLookDateControl.TodayAppearance.BackColor = this.TodayBackColor;
			
			// setup our day view
			DayControl = new Infragistics.Win.UltraWinSchedule.UltraDayView();
			// The day view shows one column group per owner, each with a header.
			DayControl.ShowOwnerHeader = DefaultableBoolean.True;
			DayControl.GroupingStyle = Infragistics.Win.UltraWinSchedule.DayViewGroupingStyle.ByOwner;
			DayControl.CalendarInfo = CalendarInfo;
			DayControl.CalendarLook = CalendarLook;
			DayControl.Dock = DockStyle.Fill;

			// setup our monthly view
			MonthControl = new UltraMonthViewSingle();
			MonthControl.CalendarInfo = CalendarInfo;
			MonthControl.CalendarLook = CalendarLook;
			MonthControl.Dock = System.Windows.Forms.DockStyle.Fill;
			MonthControl.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.ActivityTitle;
			MonthControl.TipStyleActivity = Infragistics.Win.UltraWinSchedule.TipStyleActivity.ActivityPreview;
			
			// setup our date control view
			DateControl = new UltraMonthViewMulti();
			DateControl.CalendarInfo = CalendarInfo;
			DateControl.CalendarLook =CalendarLookDateControl;
			DateControl.Dock = System.Windows.Forms.DockStyle.Fill;
			DateControl.BorderStyle = UIElementBorderStyle.Single;
			// Only the picker gets a permanent parent here; DayControl and MonthControl stay
			// detached until SwitchCalendarType places one in _calendarPanel.
			_dateControlPanel.Controls.Add(DateControl);
			
		}

        /// <summary>
        /// With no items the legend is hidden even when LegendVisible is true; otherwise
        /// DisplayItems redraws it. The constructor sets an empty dictionary, so the legend stays
        /// hidden until items are added and this is called again.
        /// </summary>
        public void RefreshLegend() 
		{
            if (Legend.LegendItems.Count == 0) 
			{
                SetLegendVisible(false);
                return;
            }
			
			SetLegendVisible(true);
			Legend.DisplayItems();
			
		}


        /// <summary>
        /// The legend shows only when LegendVisible is set and visible is true; the 5-pixel bottom
        /// padding separates the calendar from the legend and is dropped otherwise.
        /// </summary>
        private void SetLegendVisible(bool visible) 
		{
            if (_legendVisible == true) 
			{
                Legend.Visible = visible;
                if (visible) 
				{
                    _calendarPanel.DockPadding.Bottom = 5;
                }
                else 
				{
                    _calendarPanel.DockPadding.Bottom = 0;
                }
            }
            else
                _calendarPanel.DockPadding.Bottom = 0;
        }


		/// <summary>
		/// Only one of the two views is a child of _calendarPanel at a time, so the detached one
		/// would not be disposed with the control tree. Both are disposed here, and the IsDisposed
		/// check skips one already disposed that way.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();

				if(!DayControl.IsDisposed) 
				{
					DayControl.Dispose();
				}
				
				if(!MonthControl.IsDisposed) 
				{
					MonthControl.Dispose();
				}
				
			}
			base.Dispose( disposing );

		}

		#region Component Designer generated code

		/// <summary>
		/// Docks _datePanel, _buttonPanel and _locationPanel to the top of _rightPanel and fills
		/// the rest with _resourcePanel; WinForms docks the last-added child first, so from the top
		/// they stack as picker, buttons, location, resources. Legend starts hidden and 2 pixels
		/// tall at the bottom of _calendarPanelMain, with _calendarPanel filling the space above
		/// it.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalendarGeneral));
            this._datePanel = new System.Windows.Forms.Panel();
            this.lblChangeDate = new System.Windows.Forms.Label();
            this._dateControlPanel = new System.Windows.Forms.Panel();
            this._resourcePanel = new System.Windows.Forms.Panel();
            this.lblSelectResource = new System.Windows.Forms.Label();
            this._resourceControlPanel = new System.Windows.Forms.Panel();
            this._actionMenuPanel = new System.Windows.Forms.Panel();
            this.RefreshButton = new System.Windows.Forms.Button();
            this.ActionsButton = new System.Windows.Forms.Button();
            this._calendarPanelMain = new System.Windows.Forms.Panel();
            this._calendarPanel = new System.Windows.Forms.Panel();
            this.Legend = new Norvavo.Superbill.Windows.UI.Controls.LegendControl();
            this._locationPanel = new System.Windows.Forms.Panel();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this.lblSelectLocation = new System.Windows.Forms.Label();
            this._locationControlPanel = new System.Windows.Forms.Panel();
            this._buttonControlPanel = new System.Windows.Forms.Panel();
            this._buttonWeekControlPanel = new System.Windows.Forms.Panel();
            this.button1 = new Norvavo.Superbill.Windows.UI.Controls.CalendareButton("Today (CTRL+T)");
            this.btnWeek = new Norvavo.Superbill.Windows.UI.Controls.CalendareButton("Current Week (Ctrl+T)");
            this.ServiceLocations = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._rightPanel = new System.Windows.Forms.Panel();
            this._datePanel.SuspendLayout();
            this._resourcePanel.SuspendLayout();
            this._actionMenuPanel.SuspendLayout();
            this._calendarPanelMain.SuspendLayout();
            this._locationPanel.SuspendLayout();
            this._locationControlPanel.SuspendLayout();
            this._buttonPanel.SuspendLayout();
            this._buttonControlPanel.SuspendLayout();
            this._buttonWeekControlPanel.SuspendLayout();
            this._rightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _datePanel
            // 
            this._datePanel.Controls.Add(this._dateControlPanel);
            this._datePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._datePanel.Location = new System.Drawing.Point(0, 0);
            this._datePanel.Name = "_datePanel";
            this._datePanel.Size = new System.Drawing.Size(148, 130);
            this._datePanel.TabIndex = 0;
            // 
            // _dateControlPanel
            // 
            this._dateControlPanel.Location = new System.Drawing.Point(1, 0);
            this._dateControlPanel.Name = "_dateControlPanel";
            this._dateControlPanel.Size = new System.Drawing.Size(146, 135);
            this._dateControlPanel.TabIndex = 1;
            // 
            // _resourcePanel
            // 
            this._resourcePanel.Controls.Add(this.lblSelectResource);
            this._resourcePanel.Controls.Add(this._resourceControlPanel);
            this._resourcePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._resourcePanel.Location = new System.Drawing.Point(0, 208);
            this._resourcePanel.Name = "_resourcePanel";
            this._resourcePanel.Size = new System.Drawing.Size(148, 147);
            this._resourcePanel.TabIndex = 1;
            // 
            // lblSelectResource
            // 
            this.lblSelectResource.AutoSize = true;
            this.lblSelectResource.Location = new System.Drawing.Point(-2, 3);
            this.lblSelectResource.Name = "lblSelectResource";
            this.lblSelectResource.Size = new System.Drawing.Size(86, 13);
            this.lblSelectResource.TabIndex = 1;
            this.lblSelectResource.Text = "Resource";
            // 
            // _resourceControlPanel
            // 
            this._resourceControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._resourceControlPanel.Location = new System.Drawing.Point(1, 23);
            this._resourceControlPanel.Name = "_resourceControlPanel";
            this._resourceControlPanel.Size = new System.Drawing.Size(146, 126);
            this._resourceControlPanel.TabIndex = 0;
            // 
            // _actionMenuPanel
            // 
            this._actionMenuPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._actionMenuPanel.Controls.Add(this.RefreshButton);
            this._actionMenuPanel.Controls.Add(this.ActionsButton);
            this._actionMenuPanel.Location = new System.Drawing.Point(375, 364);
            this._actionMenuPanel.Name = "_actionMenuPanel";
            this._actionMenuPanel.Size = new System.Drawing.Size(148, 23);
            this._actionMenuPanel.TabIndex = 2;
            // 
            // RefreshButton
            // 
            this.RefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RefreshButton.Location = new System.Drawing.Point(76, 0);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.Size = new System.Drawing.Size(71, 23);
            this.RefreshButton.TabIndex = 1;
            this.RefreshButton.Text = "Refresh";
            // 
            // ActionsButton
            // 
            this.ActionsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ActionsButton.Location = new System.Drawing.Point(0, 0);
            this.ActionsButton.Name = "ActionsButton";
            this.ActionsButton.Size = new System.Drawing.Size(71, 23);
            this.ActionsButton.TabIndex = 0;
            this.ActionsButton.Text = "Actions";
            // 
            // _calendarPanelMain
            // 
            this._calendarPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._calendarPanelMain.Controls.Add(this._calendarPanel);
            this._calendarPanelMain.Controls.Add(this.Legend);
            this._calendarPanelMain.Location = new System.Drawing.Point(5, 5);
            this._calendarPanelMain.Name = "_calendarPanelMain";
            this._calendarPanelMain.Size = new System.Drawing.Size(365, 382);
            this._calendarPanelMain.TabIndex = 3;
            // 
            // _calendarPanel
            // 
            this._calendarPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._calendarPanel.Location = new System.Drawing.Point(0, 0);
            this._calendarPanel.Name = "_calendarPanel";
            this._calendarPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._calendarPanel.TabIndex = 0;
            // 
            // Legend
            // 
            this.Legend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Legend.LegendItems = ((System.Collections.Generic.SortedDictionary<Norvavo.Superbill.Windows.UI.Controls.TimeblockLegendItem, Norvavo.Superbill.Windows.UI.Controls.TimeblockLegendItem>)(resources.GetObject("Legend.LegendItems")));
            this.Legend.Location = new System.Drawing.Point(0, 380);
            this.Legend.Name = "Legend";
            this.Legend.Size = new System.Drawing.Size(365, 2);
            this.Legend.TabIndex = 1;
            this.Legend.Visible = false;
            // 
            // _locationPanel
            // 
            this._locationPanel.Controls.Add(this.lblSelectLocation);
            this._locationPanel.Controls.Add(this._locationControlPanel);
            this._locationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._locationPanel.Location = new System.Drawing.Point(0, 175);
            this._locationPanel.Name = "_locationPanel";
            this._locationPanel.Size = new System.Drawing.Size(148, 44);
            this._locationPanel.TabIndex = 4;
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this._buttonControlPanel);
            this._buttonPanel.Controls.Add(this._buttonWeekControlPanel);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonPanel.Location = new System.Drawing.Point(0, 110);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(148, 40);
            this._buttonPanel.TabIndex = 0;
            // 
            // lblSelectLocation
            // 
            this.lblSelectLocation.AutoSize = true;
            this.lblSelectLocation.Location = new System.Drawing.Point(-2, 1);
            this.lblSelectLocation.Name = "lblSelectLocation";
            this.lblSelectLocation.Size = new System.Drawing.Size(120, 13);
            this.lblSelectLocation.TabIndex = 1;
            this.lblSelectLocation.Text = "Service Location";
            // 
            // _locationControlPanel
            // 
            this._locationControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._locationControlPanel.Controls.Add(this.ServiceLocations);
            this._locationControlPanel.Location = new System.Drawing.Point(1, 17);
            this._locationControlPanel.Name = "_locationControlPanel";
            this._locationControlPanel.Size = new System.Drawing.Size(146, 26);
            this._locationControlPanel.TabIndex = 0;
            // 
            // _buttonControlPanel
            // 
            this._buttonControlPanel.Controls.Add(this.button1);
            this._buttonControlPanel.Location = new System.Drawing.Point(1, 5);
            this._buttonControlPanel.Name = "_buttonControlPanel";
            this._buttonControlPanel.Size = new System.Drawing.Size(146, 35);
            this._buttonControlPanel.TabIndex = 1;
            // 
            // _buttonWeekControlPanel
            // 
            this._buttonWeekControlPanel.Controls.Add(this.btnWeek);
            this._buttonWeekControlPanel.Location = new System.Drawing.Point(1, 5);
            this._buttonWeekControlPanel.Name = "_buttonWeekControlPanel";
            this._buttonWeekControlPanel.Size = new System.Drawing.Size(146, 35);
            this._buttonWeekControlPanel.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(145, 26);
            this.button1.TabIndex = 0;
            this.button1.Text = "Today";
            this.button1.BackColor = System.Drawing.Color.Empty;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.button1.FlatAppearance.BorderSize = 1;
            // 
            // btnWeek
            // 
            this.btnWeek.Location = new System.Drawing.Point(0, 5);
            this.btnWeek.Name = "btnWeek";
            this.btnWeek.Size = new System.Drawing.Size(145, 26);
            this.btnWeek.TabIndex = 0;
            this.btnWeek.Text = "Current Week";
            this.btnWeek.BackColor = System.Drawing.Color.Empty;
            this.btnWeek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWeek.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnWeek.FlatAppearance.BorderSize = 1;
            // 
            // ServiceLocations
            // 

            this.ServiceLocations.Location = new System.Drawing.Point(0, 5);
            this.ServiceLocations.Name = "ServiceLocations";
            this.ServiceLocations.Size = new System.Drawing.Size(145, 21);
            this.ServiceLocations.TabIndex = 0;
            // 
            // _rightPanel
            // 
            this._rightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rightPanel.Controls.Add(this._resourcePanel);
            this._rightPanel.Controls.Add(this._locationPanel);
            this._rightPanel.Controls.Add(this._buttonPanel);
            this._rightPanel.Controls.Add(this._datePanel);
            this._rightPanel.Location = new System.Drawing.Point(375, 5);
            this._rightPanel.Name = "_rightPanel";
            this._rightPanel.Size = new System.Drawing.Size(148, 355);
            this._rightPanel.TabIndex = 0;
            // 
            // CalendarGeneral
            // 
            this.Controls.Add(this._rightPanel);
            this.Controls.Add(this._calendarPanelMain);
            this.Controls.Add(this._actionMenuPanel);
            this.Name = "CalendarGeneral";
            this.Size = new System.Drawing.Size(528, 392);
            this._datePanel.ResumeLayout(false);
            this._datePanel.PerformLayout();
            this._resourcePanel.ResumeLayout(false);
            this._resourcePanel.PerformLayout();
            this._actionMenuPanel.ResumeLayout(false);
            this._calendarPanelMain.ResumeLayout(false);
            this._locationPanel.ResumeLayout(false);
            this._locationPanel.PerformLayout();
            this._buttonPanel.ResumeLayout(false);
            this._buttonPanel.PerformLayout();
            this._locationControlPanel.ResumeLayout(false);
            this._rightPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only the first selected range is used. In Week mode a click on a Wednesday becomes the
		/// Sunday–Saturday around it. The month test runs after this widening, so a week that
		/// starts in one month and ends in the next raises VisibleDaysSpanNewMonth.
		/// VisibleDaysChanged fires on every call, including Day and Month modes and an empty
		/// selection.
		/// </summary>
		private void Event_AfterSelectedDateRangeChange(object sender, EventArgs e) 
		{
			if(_selectionType == DateSelectionType.Workweek && CalendarInfo.SelectedDateRanges.Count > 0) 
			{
				this.SelectWorkweek(CalendarInfo.SelectedDateRanges[0].StartDate);
				
				if(CalendarInfo.SelectedDateRanges[0].StartDate.Month != CalendarInfo.SelectedDateRanges[0].EndDate.Month )
				{
					OnVisibleDaysSpanNewMonth();		
				}
			}
			
			if(_selectionType == DateSelectionType.Week && CalendarInfo.SelectedDateRanges.Count > 0) 
			{
				this.SelectWeek(CalendarInfo.SelectedDateRanges[0].StartDate);			
				if(CalendarInfo.SelectedDateRanges[0].StartDate.Month != CalendarInfo.SelectedDateRanges[0].EndDate.Month )
				{
					OnVisibleDaysSpanNewMonth();		
				}
			}
			OnVisibleDaysChanged();
		}

		public event EventHandler VisibleDaysSpanNewMonth;
		
		/// <summary>
		/// Raised from the selection handler when the widened week starts and ends in different
		/// months.
		/// </summary>
		protected virtual void OnVisibleDaysSpanNewMonth()
		{	
			if(this.VisibleDaysSpanNewMonth!=null)
			{
				this.VisibleDaysSpanNewMonth(this,EventArgs.Empty);
			}
		}
		
		public event EventHandler VisibleDaysChanged;
		
		protected virtual void OnVisibleDaysChanged()
		{	
			if(this.VisibleDaysChanged!=null)
			{
				this.VisibleDaysChanged(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Timeblock mode hides the legend, the location picker and Actions, and moves Refresh into
		/// Actions' slot. Otherwise Refresh goes 5 pixels right of Actions: with Actions at left 0
		/// and width 71, Left becomes 76, the designer position.
		/// </summary>
		public bool TimeblockMode
		{
			get { return _timeblockMode; }
			set
			{
				_timeblockMode = value;
				
				Legend.Visible = !_timeblockMode;
                _locationPanel.Visible = !_timeblockMode;
				ActionsButton.Visible = !_timeblockMode;
				if (_timeblockMode) 
				{
					RefreshButton.Left = ActionsButton.Left;
					_calendarPanel.DockPadding.Bottom = 0;
				}
				else 
				{
					RefreshButton.Left = (ActionsButton.Left + ActionsButton.Width) + 5;
				}
			}
		}

        /// <summary>
        /// Sets or returns whether or not to display the timeblock legend.
        /// </summary>
		public bool LegendVisible
		{
			get { return _legendVisible; }
			// The setter calls RefreshLegend, so the change shows at once.
			set { _legendVisible = value; RefreshLegend(); }
		}

		public DateSelectionType SelectionType
		{
			get { return _selectionType; }
			set
			{
				// There is no equality check, so assigning the same value still reruns
				// SwitchCalendarType, which clears and reseeds the selection.
				_selectionType = value;
				SwitchCalendarType(_selectionType);
			}
		}

		/// <summary>
		/// This property is write-only; true bolds days that have activities, but only in the
		/// picker's look.
		/// </summary>
		public bool LoadCalendarByMonth 
		{
			set 
			{
				if(value == true)
				{
					CalendarLookDateControl.DayWithActivityAppearance.FontData.Bold = DefaultableBoolean.True;
				}
				else
				{
					CalendarLookDateControl.DayWithActivityAppearance.FontData.Bold = DefaultableBoolean.False;
				}
				
			}
		}

		/// <summary>
		/// Saturday and Sunday are first marked as non-work days and the selection cleared, so only
		/// Week mode, which turns them back on and makes Sunday the first day, treats weekends as
		/// work days. Each mode puts one view into _calendarPanel; Day and Month select only
		/// ActiveDay. With the appointment status feature on, Day shows Today and Week or Workweek
		/// shows Current Week; Month and other modes always hide the button panel.
		/// </summary>
		private void SwitchCalendarType(DateSelectionType selectionType) 
		{
			if (DayControl.CalendarInfo.DaysOfWeek.Count > 0)
			{
				DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Saturday].IsWorkDay = false;
				DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Sunday].IsWorkDay = false;
			}
			DayControl.CalendarInfo.SelectedDateRanges.Clear();
			switch (selectionType) 
			{
				case DateSelectionType.Day:
					if (Norvavo.Superbill.Windows.Tasks.Practice.PracticeController.CalendarAppointmentStatusFeatureEnabled==true)
					{
						_buttonPanel.Visible = true;
						_buttonWeekControlPanel.Visible = false;
						_buttonControlPanel.Visible = true;
					}
					else
					{
						_buttonPanel.Visible = false;
					}
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					this.CalendarInfo.SelectedDateRanges.Clear();
					this.CalendarInfo.SelectedDateRanges.Add(this.CalendarInfo.ActiveDay);
					break;
				case DateSelectionType.Week:
					if (Norvavo.Superbill.Windows.Tasks.Practice.PracticeController.CalendarAppointmentStatusFeatureEnabled==true)
					{
						_buttonPanel.Visible = true;
						_buttonWeekControlPanel.Visible = true;
						_buttonControlPanel.Visible = false;
					}
					else
					{
						_buttonPanel.Visible = false;
					}
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					if (DayControl.CalendarInfo.DaysOfWeek.Count > 0)
					{
						DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Saturday].IsWorkDay = true;
						DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Sunday].IsWorkDay = true;
					}
					DayControl.CalendarInfo.FirstDayOfWeek = FirstDayOfWeek.Sunday;
					this.SelectWeek(new DateTime(this.CalendarInfo.ActiveDay.Date.Year, this.CalendarInfo.ActiveDay.Date.Month, this.CalendarInfo.ActiveDay.Date.Day));
					break;
				case DateSelectionType.Workweek:
					if (Norvavo.Superbill.Windows.Tasks.Practice.PracticeController.CalendarAppointmentStatusFeatureEnabled==true)
					{
						_buttonPanel.Visible = true;
						_buttonWeekControlPanel.Visible = true;
						_buttonControlPanel.Visible = false;
					}
					else
					{
						_buttonPanel.Visible = false;
					}
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					SelectWorkweek(new DateTime(this.CalendarInfo.ActiveDay.Date.Year, this.CalendarInfo.ActiveDay.Date.Month, this.CalendarInfo.ActiveDay.Date.Day));
					break;
				case DateSelectionType.Month:
					_buttonPanel.Visible = false;
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.MonthControl);
					this.CalendarInfo.SelectedDateRanges.Clear();
					this.CalendarInfo.SelectedDateRanges.Add(this.CalendarInfo.ActiveDay);
					break;
				default:
					_buttonPanel.Visible = false;
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					break;
			}
		}
		
		/// <summary>
		/// The handler is unhooked so that the Add and Remove calls here do not re-enter
		/// Event_AfterSelectedDateRangeChange, which would call this method again. Sunday–Saturday
		/// is added to the existing ranges rather than replacing them.
		/// </summary>
		private void SelectWeek(DateTime selectedDate)
		{
			CalendarInfo.AfterSelectedDateRangeChange-=new EventHandler(Event_AfterSelectedDateRangeChange);
			
			DateTime sunday, saturday;
			this.GetSevenDayWeek(selectedDate, out sunday, out saturday);
			this.CalendarInfo.SelectedDateRanges.Add(sunday, saturday);
			if (selectedDate < sunday || selectedDate > saturday )
			{
				this.CalendarInfo.SelectedDateRanges.Remove(selectedDate);
			}
			CalendarInfo.AfterSelectedDateRangeChange+=new EventHandler(Event_AfterSelectedDateRangeChange);
		}
		
		/// <summary>
		/// Unhooked for the same reason as in SelectWeek. A Saturday maps to the Monday–Friday
		/// before it and a Sunday to the one after it, so in both cases the weekend day is outside
		/// the range and is removed from the selection.
		/// </summary>
		private void SelectWorkweek(DateTime selectedDate)
		{
			CalendarInfo.AfterSelectedDateRangeChange-=new EventHandler(Event_AfterSelectedDateRangeChange);
			
			DateTime monday, friday;
			this.GetMondayAndFriday(selectedDate, out monday, out friday);
			this.CalendarInfo.SelectedDateRanges.Add(monday, friday);
			if (selectedDate < monday || selectedDate > friday )
			{
				this.CalendarInfo.SelectedDateRanges.Remove(selectedDate);
			}
			CalendarInfo.AfterSelectedDateRangeChange+=new EventHandler(Event_AfterSelectedDateRangeChange);
		}

		/// <summary>
		/// DayOfWeek numbers run from Sunday 0 to Saturday 6. For a Wednesday (3), Saturday is 6 −
		/// 3 = 3 days ahead and Sunday is 3 days back, so the result always contains the selected
		/// day.
		/// </summary>
		private void GetSevenDayWeek(DateTime selected, out DateTime sunday, out DateTime saturday) 
		{
			int daysInFuture = 6;
			int daysInPast = 0;
			
			daysInFuture = daysInFuture - Convert.ToInt32(selected.DayOfWeek);
			daysInPast = daysInPast - Convert.ToInt32(selected.DayOfWeek);
			
			saturday = selected.AddDays(daysInFuture);
			sunday = selected.AddDays(daysInPast);
		}
		
		
		/// <summary>
		/// Monday is selected + (1 − day number) and Friday is selected + (5 − day number).
		/// Wednesday (3) gives −2 and +2; Sunday (0) gives +1 and +5, the following workweek;
		/// Saturday (6) gives −5 and −1, the preceding one.
		/// </summary>
		private void GetMondayAndFriday( DateTime selected, out DateTime monday, out DateTime friday) 
		{
			int daysInFuture = 1;
			int daysInPast = 5;

			daysInFuture = daysInFuture - Convert.ToInt32( selected.DayOfWeek );
			daysInPast = daysInPast - Convert.ToInt32( selected.DayOfWeek );

			monday = selected.AddDays(daysInFuture);
			friday = selected.AddDays(daysInPast);
		}

		/// <summary>
		/// Makes today the active day, then rebuilds the selection for the current mode; in Month
		/// mode only the active day changes. Day selects DateTime.Now, Week selects today's date
		/// and Workweek selects the new ActiveDay.
		/// </summary>
		internal void button1_Click(object sender, System.EventArgs e)
		{
			DateTime currentDate = DateTime.Now;
			DayControl.CalendarInfo.SelectedDateRanges.Clear();
			DateTime date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
            this.CalendarInfo.ActiveDay = this.CalendarInfo.GetDay(date, true);			
	
			switch(this.SelectionType)
			{
				case DateSelectionType.Day:
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					this.CalendarInfo.SelectedDateRanges.Clear();
					this.CalendarInfo.SelectedDateRanges.Add(currentDate);
				break;
				case DateSelectionType.Week:
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					if (DayControl.CalendarInfo.DaysOfWeek.Count > 0)
					{
						DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Saturday].IsWorkDay = true;
						DayControl.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Sunday].IsWorkDay = true;
					}
					DayControl.CalendarInfo.FirstDayOfWeek = FirstDayOfWeek.Sunday;
					this.SelectWeek(new DateTime(currentDate.Year, currentDate.Month, currentDate.Day));
				break;
				case DateSelectionType.Workweek:
					_calendarPanel.Controls.Clear();
					_calendarPanel.Controls.Add(this.DayControl);
					SelectWorkweek(new DateTime(this.CalendarInfo.ActiveDay.Date.Year, this.CalendarInfo.ActiveDay.Date.Month, this.CalendarInfo.ActiveDay.Date.Day));
				break;
			}
		}

		/// <summary>
		/// Holds the active view, which SwitchCalendarType and button1_Click swap in; the legend
		/// padding is applied to its bottom.
		/// </summary>
		private System.Windows.Forms.Panel _calendarPanel = null;

		/// <summary>
		/// Stays None until SelectionType is set, so until then no view is shown and the selection
		/// handler does no widening.
		/// </summary>
		private DateSelectionType _selectionType = DateSelectionType.None;
		private bool _timeblockMode = false;
		private bool _legendVisible = false;
        /// <summary>
        /// Created in InitializeComponent inside _locationControlPanel, and hidden with
        /// _locationPanel in timeblock mode.
        /// </summary>
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ServiceLocations;
	}
}
