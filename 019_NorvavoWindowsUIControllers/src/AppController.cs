/*
 * Starts the desktop application: Main first fills the shared AppearanceManager color table with
 * framework keys, then builds an AppController and blocks in its message loop. The colors must be
 * set before any controller is built, because ContentController reads those keys in its
 * constructor and a missing key yields Color.Empty. Subclasses can swap the MainController through
 * the virtual factory and change how Run ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using StylingController = Norvavo.Windows.Styling.Controller;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// This is the main application controller for Norvavo Practice Manager.
    /// </summary>
    public class AppController
    {
        #region Protected members

        /// <summary>
        /// Set once, in the constructor, from the factory.
        /// </summary>
        protected MainController _mainController;

        #endregion

        #region Constructor

        public AppController()
        {
            _mainController = CreateMainController();
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Called from the base constructor, so an override runs before the derived constructor
        /// body and cannot use state that body sets.
        /// </summary>
        protected virtual MainController CreateMainController()
        {
            return new MainController();
        }

        /// <summary>
        /// The event-handler signature lets this be attached to an event; Main calls it directly
        /// with a null sender, which the body never reads.
        /// </summary>
        protected static void ConfigureDefaultFrameworkAppearance(object sender, EventArgs args)
        {
            // The chained assignment gives both keys of each pair the same value, so header,
            // menubar, hot-track and shortcut-highlight pairs all get one color.
            AppearanceManager.Colors["framework.header.backcolor"] =
            AppearanceManager.Colors["framework.header.backcolor2"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.HeaderPrimaryBackColor);

            AppearanceManager.Colors["framework.header.forecolor"] = Color.White;
            AppearanceManager.Colors["framework.window.background"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.DefaultTaskBackground);
            AppearanceManager.Colors["framework.frame.bordercolor"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.HeaderSecondaryBorder);

            AppearanceManager.Colors["framework.task.backcolor"] = Color.FromArgb(0xe7, 0xec, 0xf3);

            AppearanceManager.Colors["framework.menu.menubar.backcolor"] =
            AppearanceManager.Colors["framework.menu.menubar.backcolor2"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.HeaderSecondaryBackColor);

            AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor"] =
            AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor2"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.HoverMenuAndNavbar);

            AppearanceManager.Colors["framework.sidebar.backcolor"] = Color.FromArgb(0xc1, 0xcf, 0xe2);
            AppearanceManager.Colors["framework.sidebar.shortcutlink.backcolor"] = Color.White;
            AppearanceManager.Colors["framework.sidebar.shortcutlink.highlightcolor"] =
            AppearanceManager.Colors["framework.sidebar.shortcutlink.highlightcolor2"] =
                StylingController.Instance.GetNamedColor(Styling.Colors.HoverMenuAndNavbar);

            AppearanceManager.Colors["framework.button.disabledforecolor"] = Color.FromArgb(0xd1, 0xdb, 0xe9);
            // The hex strings parse to 0xc1, 0xcf and 0xe2, the same RGB as the sidebar backcolor
            // set above.
            AppearanceManager.Colors["framework.button.highlight"] = Color.FromArgb(Convert.ToInt32("C1", 16), Convert.ToInt32("CF", 16), Convert.ToInt32("E2", 16));

            AppearanceManager.Colors["framework.sidemessage.persistentmessage.forecolor"] = SystemColors.ControlText;
            AppearanceManager.Colors["framework.sidemessage.persistentmessage.backcolor"] = SystemColors.ControlLight;
            AppearanceManager.Colors["framework.sidemessage.header.forecolor"] = SystemColors.ControlText;
            AppearanceManager.Colors["framework.sidemessage.header.backcolor"] = SystemColors.Control;
            AppearanceManager.Colors["framework.sidemessage.header.backcolor2"] = SystemColors.ControlDark;
            AppearanceManager.Colors["framework.sidemessage.content.forecolor"] = SystemColors.ControlText;
            AppearanceManager.Colors["framework.sidemessage.content.backcolor"] = SystemColors.ControlDark;
        }

        #endregion

        /// <summary>
        /// Exit Reason returned by the Run method
        /// </summary>
        public virtual ExitReason Run()
        {
            // With no form passed, this loop runs on the current thread until Application.Exit is
            // called elsewhere.
            Application.Run();
            // Returned regardless of why the loop ended.
            return ExitReason.AppExit;
        }


        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Must come before the controller is constructed so the colors exist when controls
            // read them.
            ConfigureDefaultFrameworkAppearance(null, EventArgs.Empty);

            AppController controller = new AppController();
            controller.Run();
        }
    }
}
