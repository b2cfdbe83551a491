/*
 * Builds the activation layout with an HTML message panel, created in code, in the last table row.
 * Construction loads an HTML template from a resource. SetHtmlMessagePanelMessageContent fills in
 * the policy text and bullets and then passes the page to that panel.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public partial class ActivateDetailGeneralHtml : System.Windows.Forms.UserControl
    {
        public ActivateDetailGeneralHtml()
        {
            InitializeComponent();
            this.AutoSize = true;
            this.AutoScroll = true;
            ActivateTable.Resize += new EventHandler(ActivateTable_Resize);

            htmlMessagePanel = new UI.Controls.HtmlMessagePanel();
            mainPanel.Controls.Add(htmlMessagePanel);
            htmlMessagePanel.Dock = DockStyle.Top;
            // A control has only one parent, so adding the panel to the table takes it out of
            // mainPanel and puts it in the 100% row 3.
            ActivateTable.Controls.Add(htmlMessagePanel, 0, 3);
            ActivateTable.SetColumnSpan(htmlMessagePanel, 2);
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(this.GetType().Namespace + ".ActivateDetailGeneralHtmlCustom", this.GetType().Assembly);
            // The template is expected to hold {policyText} and {policyBullets} placeholders.
            baseHtmlMessagePanelMessage = (string)rm.GetObject("htmlMessagePanel.MessageContent");
        }

        void ActivateTable_Resize(object sender, EventArgs e)
        {
            mainPanel.Height = ActivateTable.Height + 20;
        }

        string baseHtmlMessagePanelMessage;

        /// This function generates the html to display using the specified policy text
        /// and list of bullets. 
        public void SetHtmlMessagePanelMessageContent(string policyText, string[] policyBullets)
        {
            StringBuilder sb = new StringBuilder();
            // The list is written only for a non-empty array, but the closing body and html tags
            // are always added. For ["A","B"] the text is a ul holding two li items, followed by
            // </body></html>.
            if (policyBullets != null && policyBullets.Length > 0)
            {
                sb.AppendLine("<ul>");
                foreach (string bullet in policyBullets)
                {
                    sb.AppendLine("<li>" + bullet + "</li>");
                }
                sb.AppendLine("</ul>");
            }
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            // Every occurrence of each placeholder is replaced, and a null policyText removes its
            // placeholder.
            htmlMessagePanel.MessageContent = this.baseHtmlMessagePanelMessage.Replace("{policyText}", policyText).Replace("{policyBullets}", sb.ToString());
        }

        internal UI.Controls.HtmlMessagePanel htmlMessagePanel;
    }
}
