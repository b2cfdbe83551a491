using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// The splash page shown while a new version downloads: it asks the download for its progress
	/// every half second between StartRequestingProgressUpdate and StopRequestingProgressUpdate.
	/// </summary>
	public class DownloadProgressSplashControl : UserControl
	{
		private readonly ProgressBar _progress = new ProgressBar();
		private readonly Label _message = new Label();
		private readonly Timer _timer = new Timer();
		private IDownloadProgress _downloadProgress;

		public DownloadProgressSplashControl()
		{
			Name = "DownloadProgressSplashControl";
			Size = new Size(295, 232);
			BackColor = AppearanceManager.Colors["loading.backcolor"];
			BackgroundImage = Properties.Resources.loading_background;

			_message.SetBounds(19, 76, 256, 40);
			_message.TextAlign = ContentAlignment.MiddleCenter;
			_message.BackColor = AppearanceManager.Colors["loading.label.backcolor"];
			_message.ForeColor = AppearanceManager.Colors["loading.label.forecolor"];
			_message.Text = "Downloading the new version...";
			_progress.SetBounds(19, 128, 256, 20);
			Controls.Add(_message);
			Controls.Add(_progress);

			_timer.Interval = 500;
			_timer.Tick += Timer_Tick;
		}

		/// <summary>The download whose progress is shown; set before StartRequestingProgressUpdate.</summary>
		public IDownloadProgress DownloadProgress
		{
			get { return _downloadProgress; }
			set { _downloadProgress = value; }
		}

		public void StartRequestingProgressUpdate()
		{
			_timer.Start();
		}

		public void StopRequestingProgressUpdate()
		{
			_timer.Stop();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// The length is unknown (0) until the server has answered.
			if (_downloadProgress == null || _downloadProgress.ContentLength <= 0)
			{
				return;
			}

			_progress.Value = (int)Math.Min(100, _downloadProgress.ProgressLength * 100 / _downloadProgress.ContentLength);
			_message.Text = string.Format("Downloading the new version... {0} of {1} KB",
				_downloadProgress.ProgressLength / 1024, _downloadProgress.ContentLength / 1024);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
