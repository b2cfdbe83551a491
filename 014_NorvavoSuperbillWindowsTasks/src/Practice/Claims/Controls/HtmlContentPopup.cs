using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// A window, shown as soon as it is made, with a title and an HTML fragment in a browser
    /// control (e.g. a claim rejection and its help links).
    /// </summary>
    public class HtmlContentPopup : Form
    {
        public HtmlContentPopup(string title, string html)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 400);

            GenericHtml5Control browser = GenericHtml5Control.NewInstance();
            if (browser != null)
            {
                browser.Dock = DockStyle.Fill;
                Controls.Add(browser);
                browser.LoadHtml(html);
            }
            Show(Form.ActiveForm);
        }
    }
}
