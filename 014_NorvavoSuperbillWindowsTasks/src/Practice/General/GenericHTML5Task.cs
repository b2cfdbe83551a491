/*
 * Hosts a GenericHtml5Plugin browser inside a panel that becomes the task's control. It keeps the
 * task title in step with the browser's page title and detaches the plugin on unload.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
	[TaskName("GenericHTML5Task")]
	public class GenericHTML5Task : GenericTaskController
	{
		private readonly Panel _panel;
		private string _url;
	    private GenericHtml5Plugin _detail;

		/// <summary>
		/// The chained constructor runs first with a null url, so this fixed title is set after the
		/// plugin exists and is replaced by the next TitleChanged.
		/// </summary>
		public GenericHTML5Task() : this(null) 
        {
            SetTitle("Web Browser");
        }

	    public GenericHTML5Task(string url)
        {
            _url = url;
            _control = _panel = new Panel();

            _detail = new GenericHtml5Plugin(url);
            _detail.Browser.TitleChanged += Detail_TitleChanged;

            AttachPluginControl(_panel, _detail);
        }

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            base.OnUnload();
        }

        private void Detail_TitleChanged(object sender, EventArgs e)
        {
            SetTitle(_detail.Browser.Title);
        }
	}
}
