/*
 * Factory helpers that give every sign-in splash control the same look: transparent labels and
 * links, flat buttons coloured from the "login.buttons" entries of AppearanceManager.Colors, and a
 * shared 295 by 232 page size. Each helper places and sizes its control and wires the given
 * handler, but never adds it to a parent; callers do that. OpenHelp and Raise hold the null and
 * empty checks that every control uses.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Builds the pieces the sign-in splash controls share, in the sign-in colours.
    /// </summary>
    internal static class SplashStyle
    {
        /// <summary>
        /// The splash controls all take this size.
        /// </summary>
        public const int Width = 295;
        public const int Height = 232;

        public static Label Label(string text, int x, int y, int width, int height)
        {
            Label label = new Label();
            label.BackColor = Color.Transparent;
            label.Text = text;
            label.Location = new Point(x, y);
            label.Size = new Size(width, height);
            return label;
        }

        public static Button Button(string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.BackColor = AppearanceManager.Colors["login.buttons.backcolor"];
            button.ForeColor = AppearanceManager.Colors["login.buttons.forecolor"];
            // A border size of 0 together with the Flat style draws the button as a plain block of
            // the login colours.
            button.FlatAppearance.BorderSize = 0;
            button.FlatStyle = FlatStyle.Flat;
            button.Location = new Point(x, y);
            button.Size = new Size(75, 23);
            button.Text = text;
            button.Click += click;
            return button;
        }

        public static LinkLabel Link(string text, int x, int y, int width, LinkLabelLinkClickedEventHandler click)
        {
            LinkLabel link = new LinkLabel();
            link.BackColor = Color.Transparent;
            link.Text = text;
            link.Location = new Point(x, y);
            link.Size = new Size(width, 17);
            link.LinkClicked += click;
            return link;
        }

        /// <summary>
        /// Opens the help page, when there is one.
        /// </summary>
        public static void OpenHelp(string helpLink)
        {
            if (!string.IsNullOrEmpty(helpLink))
            {
                // Process.Start hands the link to the shell, so a web address opens in the default
                // browser.
                Process.Start(helpLink);
            }
        }

        public static void Raise(EventHandler handler, object sender)
        {
            // Handlers get EventArgs.Empty and no data, so receivers read what they need from the
            // sender's properties.
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }
}
