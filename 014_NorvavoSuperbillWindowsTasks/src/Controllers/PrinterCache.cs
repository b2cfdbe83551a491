/*
 * Keeps one process-wide table of printer choices keyed by nickname, and asks the user with a
 * print dialog only the first time a nickname is requested. GetPrinter returns the cached entry if
 * there is one. Otherwise PickPrinter shows the dialog; an OK result is stored under that
 * nickname, while a cancel falls back to the entry stored under "default", or to null. ClearCache
 * empties the table so that the next request prompts again.
 */
using System.Drawing.Printing;
using System.Collections;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers {
    public class PrinterDescription {
        private PrinterSettings _printerSettings;
        public PrinterSettings PrinterSettings { get { return _printerSettings; } }

        private string _nickname = string.Empty;

        public PrinterDescription(string nickname, PrinterSettings settings) {
            _nickname = nickname;
            _printerSettings = settings;
        }
    }

    public class PrinterCache : object {
        /// <summary>
        /// Shared by every caller through the singleton; writes and clears lock its SyncRoot.
        /// </summary>
        private Hashtable _printers = new Hashtable();
        private static PrinterCache _instance = new PrinterCache();
        private const string _DefaultKey = "default";

        private PrinterCache() {
        }

        public static PrinterCache Instance {
            get { return _instance; }
        }

        public void ClearCache() {
            lock (_printers.SyncRoot) {
                _printers.Clear();
            }
        }

        public PrinterDescription GetPrinter(string nickname, Control owner) {
            if (_printers.ContainsKey(nickname)) {
                return _printers[nickname] as PrinterDescription;
            }

            PrinterDescription pd = PickPrinter(nickname, owner);
            if (null != pd) {
                lock (_printers.SyncRoot) {
                    _printers[nickname] = pd;
                }
                return pd;
            }
            else {
                // A cancelled dialog is not cached, so the same nickname prompts again on the next
                // call.
                if (_printers.ContainsKey(_DefaultKey))
                    return _printers[_DefaultKey] as PrinterDescription;
                else
                    return null;
            }
        }

        private PrinterDescription PickPrinter(string nickname, Control owner) {
            PrinterSettings settings = new PrinterSettings();
            PrintDialog pd = new PrintDialog();
            pd.AllowSelection = false;
            pd.AllowSomePages = false;
            pd.PrinterSettings = settings;
            pd.UseEXDialog = true;
            DialogResult result = DialogResult.Cancel;
            // Invoke runs the dialog on the owner's UI thread and blocks until it closes, so the
            // result is set before it is tested below.
            if (null != owner)
                owner.Invoke(new MethodInvoker(() => { result = pd.ShowDialog(owner); }));
            else
                result = pd.ShowDialog();
            if (DialogResult.OK != result)
                return null;
            else
                return new PrinterDescription(nickname, pd.PrinterSettings);
        }
    }
}
