using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// The splash's first page, shown while the program asks whether a new version is out.
	/// </summary>
	public class NewVersionCheckSplashControl : UserControl
	{
		public NewVersionCheckSplashControl()
		{
			Name = "NewVersionCheckSplashControl";
			Size = new Size(295, 232);
			BackColor = AppearanceManager.Colors["loading.backcolor"];
			BackgroundImage = Properties.Resources.loading_background;

			Label message = new Label();
			message.SetBounds(19, 96, 256, 40);
			message.TextAlign = ContentAlignment.MiddleCenter;
			message.BackColor = AppearanceManager.Colors["loading.label.backcolor"];
			message.ForeColor = AppearanceManager.Colors["loading.label.forecolor"];
			message.Text = "Checking for a new version...";
			Controls.Add(message);
		}
	}
}
