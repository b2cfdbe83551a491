using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls.Forms
{
	/// <summary>
	/// Shows the user's unread support messages one at a time. The owner sets MessageCount, shows
	/// each message with SetMessage and moves CurrentIndex on as Next is pressed; Next is a direct
	/// child of the window.
	/// </summary>
	public class IntercomNotification : Form
	{
		private readonly Label _header = new Label();
		private readonly HtmlMessagePanel _message = new HtmlMessagePanel();
		private readonly Button _next = new Button();
		private int _messageCount;
		private int _currentIndex;

		public IntercomNotification()
		{
			Text = "New Message";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 260);

			_header.SetBounds(12, 9, 396, 20);
			_message.SetBounds(12, 34, 396, 180);
			_next.SetBounds(333, 224, 75, 24);
			_next.Text = "&Next";
			Controls.AddRange(new Control[] { _header, _message, _next });
		}

		public Button NextButton
		{
			get { return _next; }
		}

		/// <summary>The number of messages to show.</summary>
		public int MessageCount
		{
			get { return _messageCount; }
			set { _messageCount = value; }
		}

		/// <summary>The number of messages shown so far.</summary>
		public int CurrentIndex
		{
			get { return _currentIndex; }
			set { _currentIndex = value; }
		}

		/// <summary>Shows the message (its HTML text) as the index-th of MessageCount, counted from 0.</summary>
		public void SetMessage(string body, int index)
		{
			_header.Text = string.Format("Message {0} of {1}", index + 1, _messageCount);
			_message.MessageContent = body;
		}
	}
}
