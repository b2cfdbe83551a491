using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// a tracelistener implementation for a textbox
	/// </summary>
	public class TextBoxTraceListener : TraceListener
	{
		private TextBox textBox;

		/// <summary>
		/// Gives text like "[date 09:05:03.7] message"; the milliseconds are not zero padded.
		/// </summary>
		private string logEntryFormat = "[{0} {1}:{2}:{3}.{4}] {5}";
		/// <summary>
		/// One array is reused for every entry, so Write is not meant to be called from several
		/// threads at once.
		/// </summary>
		private object[] parameters = new object[6];

		public TextBoxTraceListener(TextBox textbox)
		{
			textBox = textbox;
		}

		public TextBox TextBox 
		{
			set { textBox = value; }
		}

		private string PrependZero(int number) 
		{
			if (number < 10) 
			{
				return "0" + number.ToString();
			} 
			else 
			{
				return number.ToString();
			}
		}

		/// <summary>
		/// Every call gets its own timestamp prefix, even when it continues a line.
		/// </summary>
		public override void Write(string text)
		{
			if (textBox != null) 
			{
				parameters[0] = DateTime.Now.ToShortDateString();
				parameters[1] = PrependZero(DateTime.Now.Hour);
				parameters[2] = PrependZero(DateTime.Now.Minute);
				parameters[3] = PrependZero(DateTime.Now.Second);
				parameters[4] = DateTime.Now.Millisecond;
				parameters[5] = text;

				//format the log message
				string output = String.Format(this.logEntryFormat, parameters);

				//write to tb
				try
				{
					textBox.AppendText(output);
				}
				catch
				{
					//if that fails, it just adds to the end
					textBox.Text += output;
				}
			}
		}

		public override void WriteLine(string text)   
		{
			if (textBox != null)
			{
				//call this object and just add an endline at the end
				this.Write(text + "\r\n");
			}
		}
	}
}
