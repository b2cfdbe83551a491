using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// One tab of a browser's tab strip: its title, the value the browser queries by (Tag), and
    /// whether it is selected first. Page is filled in when the strip is built.
    /// </summary>
    public class TabStripPageInfo
    {
        private string _title;
        private readonly object _tag;
        private readonly bool _defaultSelected;
        private TabStripPage _page;

        public TabStripPageInfo(string title, object tag) : this(title, tag, false)
        {
        }

        /// <summary>
        /// A null title takes the tag's text: an enum's description, so the tab's title matches
        /// the description a browser selects it by.
        /// </summary>
        public TabStripPageInfo(string title, object tag, bool defaultSelected)
        {
            _title = title;
            _tag = tag;
            _defaultSelected = defaultSelected;
        }

        public string Title
        {
            get
            {
                if (_title != null) return _title;
                if (_tag == null) return string.Empty;
                string description = _tag is Enum ? EnumDescription.GetDescription((Enum)_tag) : null;
                return description ?? _tag.ToString();
            }
            set
            {
                _title = value;
                if (_page != null)
                {
                    _page.Title = value;
                }
            }
        }

        public object Tag
        {
            get { return _tag; }
        }

        public bool DefaultSelected
        {
            get { return _defaultSelected; }
        }

        public TabStripPage Page
        {
            get { return _page; }
            set { _page = value; }
        }
    }
}
