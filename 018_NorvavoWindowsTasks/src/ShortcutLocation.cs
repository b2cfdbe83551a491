using System.Text;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Where a shortcut shows: a configuration (menubar, toolbar, sidebar) and the path of item
    /// names below it.
    /// </summary>
    public class ShortcutLocation
    {
        private string _configuration;
        private string[] _path;
        private object _tag;

        public ShortcutLocation(string configuration, params string[] path)
        {
            _configuration = configuration;
            _path = path ?? new string[0];
        }

        public string Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Free for the application, e.g. to mark a location that already passed its checks.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// The configuration formatted with the first format, followed by each path item formatted
        /// with the second: ("//{0}", "/item[@name='{0}']") gives
        /// //menubar/item[@name='practice']/item[@name='open'].
        /// </summary>
        public string GetFormattedPath(string configurationFormat, string itemFormat)
        {
            StringBuilder path = new StringBuilder(string.Format(configurationFormat, _configuration));
            foreach (string item in _path)
            {
                path.AppendFormat(itemFormat, item);
            }
            return path.ToString();
        }
    }
}
