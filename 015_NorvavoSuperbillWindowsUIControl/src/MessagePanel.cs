using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A band that shows a message above a form, with an icon on its left. AlertMode gives it the
    /// warning look (a light yellow band and the warning icon). A message may hold links written
    /// as &lt;a href="..."&gt;text&lt;/a&gt;: they show as link text, and once
    /// initilizeStandardLinkClicked has run, clicking one opens its address.
    /// </summary>
    public class MessagePanel : Panel
    {
        private static readonly Regex LinkPattern = new Regex("<a\\s+href\\s*=\\s*\"([^\"]*)\"\\s*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly PictureBox _picture = new PictureBox();
        private readonly LinkLabel _text = new LinkLabel();
        private string _message = string.Empty;
        private bool _alertMode;
        private bool _iconNoAlertMode;
        private Icon _icon;

        public MessagePanel()
        {
            _picture.Dock = DockStyle.Left;
            _picture.Width = 24;
            _picture.SizeMode = PictureBoxSizeMode.CenterImage;
            _text.Dock = DockStyle.Fill;
            _text.TextAlign = ContentAlignment.MiddleLeft;
            _text.LinkBehavior = LinkBehavior.HoverUnderline;
            Controls.Add(_text);
            Controls.Add(_picture);
            Height = 32;
            ApplyLook();
        }

        /// <summary>
        /// The text shown; links in it become clickable link areas.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value ?? string.Empty;
                System.Text.StringBuilder plain = new System.Text.StringBuilder();
                System.Collections.Generic.List<LinkLabel.Link> links = new System.Collections.Generic.List<LinkLabel.Link>();
                int last = 0;
                foreach (Match match in LinkPattern.Matches(_message))
                {
                    plain.Append(_message, last, match.Index - last);
                    links.Add(new LinkLabel.Link(plain.Length, match.Groups[2].Length, match.Groups[1].Value));
                    plain.Append(match.Groups[2].Value);
                    last = match.Index + match.Length;
                }
                plain.Append(_message.Substring(last));
                _text.Text = plain.ToString();
                _text.Links.Clear();
                foreach (LinkLabel.Link link in links)
                    _text.Links.Add(link);
            }
        }

        public ContentAlignment MessageTextAlign
        {
            get { return _text.TextAlign; }
            set { _text.TextAlign = value; }
        }

        /// <summary>
        /// The warning look: a light yellow band with the warning icon (or Icon, when set).
        /// </summary>
        public bool AlertMode
        {
            get { return _alertMode; }
            set { _alertMode = value; ApplyLook(); }
        }

        /// <summary>
        /// The icon shown on the left; out of AlertMode it shows only with IconNoAlertMode.
        /// </summary>
        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; ApplyLook(); }
        }

        public bool IconNoAlertMode
        {
            get { return _iconNoAlertMode; }
            set { _iconNoAlertMode = value; ApplyLook(); }
        }

        /// <summary>
        /// Clicking a link of the message opens its address with the program the system gives it.
        /// </summary>
        public void initilizeStandardLinkClicked()
        {
            _text.LinkClicked -= Text_LinkClicked;
            _text.LinkClicked += Text_LinkClicked;
        }

        private void Text_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string address = e.Link.LinkData as string;
            if (!string.IsNullOrEmpty(address))
                Process.Start(address);
        }

        private void ApplyLook()
        {
            Icon shown = _alertMode ? (_icon ?? SystemIcons.Warning) : (_iconNoAlertMode ? _icon : null);
            _picture.Image = shown == null ? null : shown.ToBitmap();
            _picture.Visible = shown != null;
            BackColor = _alertMode ? Color.LightYellow : SystemColors.Control;
        }
    }
}
