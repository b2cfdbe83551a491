using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// A time picker control with customizable interval, plus 12hr and 24hr support
	/// (Also supports having itself hooked to a DatePicker so the time is always
	///  preserved when the date changes)
	/// </summary>
	public class TimePicker : UserControl
	{
		private const int _DefaultWidth = 72;

		/// <summary>
		/// Must be above zero; at 0 the list loop never ends. At 15 the list holds 96 entries from
		/// midnight.
		/// </summary>
		[DefaultValue(15)]
		[Category("Behavior")]
		public int IntervalMinutes
		{
			get { return _intervalMinutes; }
			set 
			{
				this._intervalMinutes = value;
				UpdateComboBox();
			}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		public bool Is24HourFormat 
		{
			get { return _is24HourFormat; }
			set
			{
				this._is24HourFormat = value;
				UpdateComboBox();
			}
		}

		[Category("Behavior")]
		public DateTime Date 
		{
			get { return _date; }
			set
			{
				// The original is taken after the box's text has re-read the time, so TimeChanged is
				// false straight after this setter.
				_date = value;
				_comboBox.Text = FormatTime(new TimeSpan(this._date.Hour, this._date.Minute, 0));
				this._originalDate = _date;
			}
		}

        public bool TimeChanged
        {
            get
            {
                if (_date == _originalDate)
                    return false;
                return true;
            }
        }

        //you will want to do a TimePicker.Date = DatePicker.Date after TimeChanged=true
        // to save the modified time
        public DatePicker DatePicker
        {
            set
            {
                // The handler is moved off the old picker first so it never receives two pickers'
                // changes.
                if (_datePicker != null)
                    _datePicker.ObjectValueChanged -= new EventHandler(Event_DatePicker_ObjectValueChanged);

                _datePicker = value;
                if (value != null)
                {
                    // The current picker value is adopted at once, which also resets TimeChanged.
                    this.Date = ((DateTime)_datePicker.ObjectValue);
                    _datePicker.ObjectValueChanged += new EventHandler(Event_DatePicker_ObjectValueChanged);
                }
            }
            get
            {
                return _datePicker;
            }
        }

        private ComboBox _comboBox;
        private DateTime _date;
        private DateTime _originalDate;	//used to track any changes to the time control after initial load
        private int _intervalMinutes = 15;	//every 15 minutes by default
        private DatePicker _datePicker;
		
		private bool _disposed;
		private bool _is24HourFormat;



		/// <summary>
		/// creates a new timepicker with the default settings
		///  12 hour time, 15 minute blocks
		/// </summary>
		public TimePicker()
		{
			Initialize();
		}

		/// <summary>
		/// constructs a timepicker with a custom interval
		/// 12 hour format
		/// </summary>
		/// <param name="intervalMinutes"></param>
		public TimePicker(int intervalMinutes)
		{
			this._intervalMinutes = intervalMinutes;
			Initialize();
		}

		/// <summary>
		/// constructs a timepicker with a settable 24 hr format
		/// 15 minute blocks
		/// </summary>
		/// <param name="is24HourFormat"></param>
		public TimePicker(bool is24HourFormat)
		{
			this._is24HourFormat = is24HourFormat;
			Initialize();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				// The flag makes sure the handler is removed only once even if Dispose runs again.
				if (!_disposed && _datePicker != null)
					_datePicker.ObjectValueChanged -= new EventHandler(Event_DatePicker_ObjectValueChanged);
				_disposed = true;
			}
			finally
			{
				base.Dispose( disposing );
			}
		}

		private void Initialize()
		{
			this._comboBox = new ComboBox();
			this._comboBox.Dock = DockStyle.Fill;
			this._comboBox.SelectedValueChanged += new EventHandler(Event_SelectedValueChanged);
			this._comboBox.TextChanged += new EventHandler(Event_TextChanged);
			this._comboBox.Width = _DefaultWidth;
			this.Controls.Add(this._comboBox);
			this.Height = this._comboBox.Height;
			this.Width = this._comboBox.Width;
			UpdateComboBox();
		}
		
		private void UpdateComboBox()
		{
			_comboBox.Items.Clear();

			// Entries run from 0 up to but not including 24 hours, stepping by the interval.
			for (int total = Convert.ToInt32((24*60)), minute=0; minute < total; minute += this.IntervalMinutes)
			{
				TimeSpan span = new TimeSpan(0, minute, 0);
				_comboBox.Items.Add(this.FormatTime(span));
			}

			// Rebuilding the list always selects midnight, which through the change handlers also
			// sets the time to midnight.
			_comboBox.SelectedIndex = 0;	//0 selected
		}

		/// <summary>
		/// In 12 hour form 0:30 becomes "12:30 AM" and 13:05 becomes "1:05 PM"; in 24 hour form
		/// they stay "0:30" and "13:05".
		/// </summary>
		private string FormatTime(TimeSpan time)
		{
			string text;
			if (this.Is24HourFormat)
			{
				if (time.Hours == 0)
					text = "0:";
				else
				{
					long temp = time.Hours;
					text = temp.ToString() + ":";
				}

				if (time.Minutes < 10)
					text += "0" + time.Minutes.ToString();
				else
					text += time.Minutes.ToString();
			}
			else
			{
				if (time.Hours == 0)
					text = "12:";
				else if (time.Hours > 12)
				{
					long temp = time.Hours - 12;
					text = temp.ToString() + ":";
				}
				else
				{
					long temp = time.Hours;
					text = temp.ToString() + ":";
				}

				if (time.Minutes < 10)
					text += "0" + time.Minutes.ToString();
				else
					text += time.Minutes.ToString();

				if (time.Hours >= 12)
					text += " PM";
				else
					text += " AM";
			}
			return text;
		}



		//the DatePicker hooked to this TimePicker just changed, so update ourselves to
		// keep the time preserved
		private void Event_DatePicker_ObjectValueChanged(object sender, EventArgs e)
		{
			DateTime newDate = (DateTime)_datePicker.ObjectValue;

			//use the last value in tha date picker, but re-add the time to it
			this.Date = new DateTime(newDate.Year, newDate.Month, newDate.Day, _date.Hour, _date.Minute, _date.Second);
		}


		private void Event_SelectedValueChanged(object sender, EventArgs e)
		{
			UpdateDate();
		}

		private void Event_TextChanged(object sender, EventArgs e)
		{
			// Only text that matches a full time is parsed, so partial typing does not change the
			// date.
			if (this.Is24HourFormat) 
			{
				//parse just hours 0-23
				if (Regex.IsMatch(_comboBox.Text, @"^(?:([0-9]|[01][0-9])|2[0-3]):[0-5][0-9]$"))
					UpdateDate();			} 
			else 
			{
				//parse hours 1-12
				if (Regex.IsMatch(_comboBox.Text, @"^((([1-9])|(1[0-2]))\:([0-5][0-9])[\s]?([AaPp][Mm]))\s*$"))
					UpdateDate();
			}
		}

		private void UpdateDate()
		{
			// The day is kept and the time is taken from the box, so seconds always end up as
			// zero.
			this._date = DateTime.Parse(this._date.ToShortDateString() + " " + this._comboBox.Text);
			
			if (this._datePicker != null)
			{
				// Need to include the seconds as well, because if we don't it will break
				// the Before/After Select procedures created with DateTime serialization.
				DateTime picker = ((DateTime)this._datePicker.ObjectValue);
				// The picker gets the same time, including seconds, so both controls hold one
				// value.
				this._datePicker.ObjectValue = new DateTime(picker.Year, picker.Month, picker.Day, _date.Hour, _date.Minute, _date.Second);
			}
		}
	}
}
